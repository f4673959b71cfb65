/*
 * Turns the product's edition string into a set of feature names and adds them to a features
 * container. RegisterFeatures reads the ProductEditionSite value from the product info and picks
 * one of two fixed lists: the full list for Ent and Ru, and the smaller one for Pro. Any other
 * value, including null, matches no case, so nothing is added.
 */
using Devart.Shell;

namespace Features
{
	internal class FeatureRegistrar
	{
		/// <summary>
		/// Full list of 37 names. It contains every Pro name plus ten more: ComparerScriptsFolder,
		/// VersionedFolder, DatabaseExplorer, SummaryWindow, CopyDatabase, Documenter,
		/// DocumenterCmd, FindInvalidObjects, FindInvalidObjectsCommandLine and VersionControl.
		/// </summary>
		private static void EnableStudioFeatures(IFeaturesContainer features)
		{
			features.AddFeature("Analytics");
			features.AddFeature("TextEditorAdvancedFontsColors");
			features.AddFeature("CommonServicesModule");
			features.AddFeature("Provider");
			features.AddFeature("ComparerScriptsFolder");
			features.AddFeature("SchemaComparerCmd");
			features.AddFeature("VersionedFolder");
			features.AddFeature("DataComparerCommandLine");
			features.AddFeature("DatabaseExplorer");
			features.AddFeature("SummaryWindow");
			features.AddFeature("SchemaTools");
			features.AddFeature("SchemaToolsCmd");
			features.AddFeature("SchemaExportImport");
			features.AddFeature("CopyDatabase");
			features.AddFeature("ExecuteScript");
			features.AddFeature("ExecuteScriptCmd");
			features.AddFeature("DataExportImportModule");
			features.AddFeature("DataExport");
			features.AddFeature("DataExportCommandLine");
			features.AddFeature("DataImport");
			features.AddFeature("DataImportCommandLine");
			features.AddFeature("DataReport");
			features.AddFeature("DataReportCmd");
			features.AddFeature("DataGenerator");
			features.AddFeature("DataGeneratorCmd");
			features.AddFeature("Documenter");
			features.AddFeature("DocumenterCmd");
			features.AddFeature("Projects");
			features.AddFeature("FindInvalidObjects");
			features.AddFeature("FindInvalidObjectsCommandLine");
			features.AddFeature("AdvancedFormatting");
			features.AddFeature("FormatterCmd");
			features.AddFeature("AdvancedTreeBuilder");
			features.AddFeature("IgnoreDatabaseSuggesions");
			features.AddFeature("SyntaxCheck");
			features.AddFeature("VersionControl");
			features.AddFeature("PartitionColumns");
		}

		public static void RegisterFeatures(IProductInfo productInfo, IFeaturesContainer featuresContainer)
		{
			// The switch compares exact, case-sensitive strings, so "ent" or "PRO" enables no
			// features.
			string value = productInfo.GetString("ProductEditionSite");
			switch (value)
			{
				// Ru falls through to Ent and gets the same full list.
				case "Ent":
				case "Ru":
					EnableStudioFeatures(featuresContainer);
					break;
				case "Pro":
					EnableProStdFeatures(featuresContainer);
					break;
			}
		}

		/// <summary>
		/// Pro list of 27 names. No code is shared with the full list, so a feature meant for both
		/// editions must be added in both methods.
		/// </summary>
		private static void EnableProStdFeatures(IFeaturesContainer features)
		{
			features.AddFeature("Analytics");
			features.AddFeature("TextEditorAdvancedFontsColors");
			features.AddFeature("CommonServicesModule");
			features.AddFeature("Provider");
			features.AddFeature("SchemaComparerCmd");
			features.AddFeature("DataComparerCommandLine");
			features.AddFeature("SchemaTools");
			features.AddFeature("SchemaToolsCmd");
			features.AddFeature("SchemaExportImport");
			features.AddFeature("ExecuteScript");
			features.AddFeature("ExecuteScriptCmd");
			features.AddFeature("DataExportImportModule");
			features.AddFeature("DataExport");
			features.AddFeature("DataExportCommandLine");
			features.AddFeature("DataImport");
			features.AddFeature("DataImportCommandLine");
			features.AddFeature("DataReport");
			features.AddFeature("DataReportCmd");
			features.AddFeature("DataGenerator");
			features.AddFeature("DataGeneratorCmd");
			features.AddFeature("Projects");
			features.AddFeature("AdvancedFormatting");
			features.AddFeature("FormatterCmd");
			features.AddFeature("AdvancedTreeBuilder");
			features.AddFeature("IgnoreDatabaseSuggesions");
			features.AddFeature("SyntaxCheck");
			features.AddFeature("PartitionColumns");
		}
	}
}
