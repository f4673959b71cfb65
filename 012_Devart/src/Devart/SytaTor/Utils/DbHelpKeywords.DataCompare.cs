/*
 * Declares help keyword constants for the data comparison wizard pages and for its filter and
 * column mapping forms, with a few schema comparison keywords beside them. Each value is identical
 * to its constant's name.
 */
namespace Devart.SytaTor.Utils
{
	public static partial class DbHelpKeywords
	{
		public const string DataComparisonConnectionsPage = "DataComparisonConnectionsPage";

		public const string DataComparisonOptionsPage = "DataComparisonOptionsPage";

		public const string DataComparisonMappingPage = "DataComparisonMappingPage";

		public const string SchemaComparisonMappingPage = "SchemaComparisonMappingPage";

		public const string DataComparison = "DataComparison";

		public const string FilterForm = "FilterForm";

		public const string CustomColumnMappingForm = "CustomColumnMappingForm";

		public const string SchemaComparisonColumnMappingForm = "SchemaComparisonColumnMappingForm";
	}
}
