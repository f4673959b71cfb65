namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// Sets a server type's defaults on script generation options.
	/// </summary>
	public interface IDbObjectScriptGenerationHelper
	{
		void TuneSynchronizationOptions(ISchemaComparisonOptions options);
	}
}
