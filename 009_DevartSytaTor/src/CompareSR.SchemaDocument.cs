/*
 * Supplies the schema comparison document's hints, grouping names, selection summary and
 * pre-synchronization errors, plus the texts of the option for mapping objects by similar names.
 */
namespace Devart.SytaTor
{
	/// <summary>
	/// Texts of the schema comparison document.
	/// </summary>
	public static partial class CompareSR
	{
		public static string SchemaCompareArrowButtonHint
		{
			// Same text as ChangeSyncDirectionCmdToolTip.
			get { return "Swap the source and the target"; }
		}

		public static string ObjectDoesNotExist
		{
			get { return "The object does not exist"; }
		}

		public static string GroupByObjectType
		{
			get { return "Object Type"; }
		}

		public static string NoGroups
		{
			get { return "No Groups"; }
		}

		public static string None
		{
			get { return "None"; }
		}

		public static string SchemaCompareTopPanelSection
		{
			// Takes the selected count first, then the total: 7 and 20 give "7 of 20 objects
			// selected".
			get { return "{0} of {1} objects selected"; }
		}

		public static string Comparison_ProjectModified
		{
			get { return "The project is modified. Save it before synchronizing."; }
		}

		public static string Comparison_EmptyDatabseName
		{
			get { return "The source or the target database is not set."; }
		}

		public static string SchemaComparisonWizardChangePropertiesCaption
		{
			get { return "Edit Schema Comparison"; }
		}

		public static string ReceivedDataIsOutdated
		{
			get { return "The compared data is outdated. Refresh the comparison before synchronizing."; }
		}

		public static string ComparisonReportGenerateSuccess
		{
			get { return "The comparison report is generated."; }
		}

		public static string SchemaComparison_MappingSimilar
		{
			// {0} is the percent as a plain number, with the % sign already in the text, so 80
			// gives "(80% alike)". SchemaComparison_MappingSimilarPercent is the label for
			// choosing that number.
			get { return "Map objects with similar names ({0}% alike)"; }
		}

		public static string SchemaComparison_MappingSimilarPercent
		{
			get { return "How alike two names must be to be mapped, in percent:"; }
		}
	}
}
