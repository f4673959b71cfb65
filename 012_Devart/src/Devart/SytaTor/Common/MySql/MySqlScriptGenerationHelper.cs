using Devart.SytaTor.Compare;

namespace Devart.SytaTor.Common.MySql
{
	/// <summary>
	/// MySQL scripts keep the defaults of their options.
	/// </summary>
	public class MySqlScriptGenerationHelper : IDbObjectScriptGenerationHelper
	{
		public void TuneSynchronizationOptions(ISchemaComparisonOptions options)
		{
		}
	}
}
