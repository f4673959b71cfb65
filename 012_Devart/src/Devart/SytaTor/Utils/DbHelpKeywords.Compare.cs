/*
 * Declares help keyword constants for the schema and data comparison pages and windows. Each value
 * is the constant's own name spelled out as a string.
 */
namespace Devart.SytaTor.Utils
{
	public static partial class DbHelpKeywords
	{
		public const string SchemaComparisonSourceTargetPage = "SchemaComparisonSourceTargetPage";

		public const string SchemaComparisonOptionsPage = "SchemaComparisonOptionsPage";

		public const string SchemaComparison = "SchemaComparison";

		public const string DataComparisonProgress = "DataComparisonProgress";

		public const string SchemaUpdateScriptWindow = "SchemaUpdateScriptWindow";

		public const string DataSourceExportForm = "DataSourceExportForm";
	}
}
