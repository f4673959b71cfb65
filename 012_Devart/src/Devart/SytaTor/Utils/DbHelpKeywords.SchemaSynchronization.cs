/*
 * Declares help keyword constants for the schema synchronization wizard's pages, plus one for the
 * data generation population output page. Each value equals its constant's name, and because they
 * are const the strings are compiled into every caller that uses them.
 */
namespace Devart.SytaTor.Utils
{
	public static partial class DbHelpKeywords
	{
		public const string DataGenerationPopulationOutputPage = "DataGenerationPopulationOutputPage";

		public const string SchemaSynchronizationAdditionalScriptsPage = "SchemaSynchronizationAdditionalScriptsPage";

		public const string SchemaSynchronizationDependenciesPage = "SchemaSynchronizationDependenciesPage";

		public const string SchemaSynchronizationIssuesPage = "SchemaSynchronizationIssuesPage";

		public const string SchemaSynchronizationOptionsPage = "SchemaSynchronizationOptionsPage";

		public const string SchemaSynchronizationOutputPage = "SchemaSynchronizationOutputPage";

		public const string SchemaSynchronizationSummaryPage = "SchemaSynchronizationSummaryPage";
	}
}
