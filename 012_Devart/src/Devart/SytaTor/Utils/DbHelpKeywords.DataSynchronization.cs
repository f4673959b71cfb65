/*
 * Declares help keyword constants for the data synchronization wizard's pages, from additional
 * scripts to summary. Each value is the constant's name written as a string literal.
 */
namespace Devart.SytaTor.Utils
{
	public static partial class DbHelpKeywords
	{
		public const string DataSynchronizationAdditionalScriptsPage = "DataSynchronizationAdditionalScriptsPage";

		public const string DataSynchronizationIssuesPage = "DataSynchronizationIssuesPage";

		public const string DataSynchronizationOptionsPage = "DataSynchronizationOptionsPage";

		public const string DataSynchronizationOutputPage = "DataSynchronizationOutputPage";

		public const string DataSynchronizationSummaryPage = "DataSynchronizationSummaryPage";
	}
}
