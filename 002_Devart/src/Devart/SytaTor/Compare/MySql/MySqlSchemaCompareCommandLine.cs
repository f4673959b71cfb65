using Devart.Shell;
using Devart.SytaTor.Compare.ConsoleMode;

namespace Devart.SytaTor.Compare.MySql
{
	/// <summary>
	/// The "schemacompare" verb for MySQL; all behaviour comes from the base provider.
	/// </summary>
	[CommandLineProvider("schemacompare", Feature = "SchemaComparerCmd")]
	internal class MySqlSchemaCompareCommandLine : CompareCommandLineProvider
	{
		public MySqlSchemaCompareCommandLine()
			: base(Constants.MySqlProviderId, ComparisonType.Schema)
		{
		}
	}
}
