/*
 * Returns the texts of the data comparison document's top panel, summary, errors and operation
 * names. The format strings among them need their arguments filled before display, while the
 * others return fixed literals.
 */
namespace Devart.SytaTor
{
	/// <summary>
	/// The data comparison document's texts: its top panel, result tabs and grids.
	/// </summary>
	public static partial class CompareSR
	{
		public static string AllRecords
		{
			get { return "All Records"; }
		}

		public static string DataCompareArrowButtonHint
		{
			get { return "Change synchronization direction"; }
		}

		/// <summary>
		/// {0:N0} formats a number with group separators and no decimals. Under an English culture,
		/// 1234 and 56789 give "1,234 of 56,789 records selected for synchronization".
		/// </summary>
		public static string DataCompareTopPanelSection
		{
			get { return "{0:N0} of {1:N0} records selected for synchronization"; }
		}

		public static string DataComparisonExcludedRowsDescription
		{
			get { return "{0} were excluded from the comparison."; }
		}

		public static string DataSummaryChanges_Text
		{
			get { return "Changes:"; }
		}

		public static string OneToManyMappingDirrectionError
		{
			get { return "Several objects are mapped to the {0} {1}: the rows cannot be synchronized in this direction."; }
		}

		public static string DataComparisonWizardChangePropertiesCaption
		{
			get { return "Data Comparison Properties"; }
		}

		public static string ComparisonOperation_Comparing
		{
			get { return "Comparing data"; }
		}

		public static string Populating
		{
			get { return "Populating"; }
		}

		public static string DataSynchronization
		{
			get { return "Data Synchronization"; }
		}
	}
}
