/*
 * Supplies texts of the data comparison wizard and document: the new comparison title, the options
 * page, the wait and confirmation messages, the message for no mapped tables and two tool tips.
 * Every getter returns a constant literal.
 */
namespace Devart.SytaTor
{
	/// <summary>
	/// The data comparison document's and wizard's texts.
	/// </summary>
	public static partial class CompareSR
	{
		public static string NA
		{
			get { return "N/A"; }
		}

		public static string NewDataComparison
		{
			get { return "New Data Comparison"; }
		}

		public static string DataComparisonOptionsPage_Caption
		{
			get { return "Options"; }
		}

		public static string DataComparisonOptionsPage_Description
		{
			get { return "Choose how the data is compared."; }
		}

		public static string WaitWhileCancellingMapping
		{
			get { return "Wait while the mapping is cancelled."; }
		}

		/// <summary>
		/// Worded as a question that ends in Proceed?, so the text asks for a yes or no answer
		/// rather than only reporting the mismatch.
		/// </summary>
		public static string DataComparisonWizard_Proceed
		{
			get { return "Some of the included tables have columns or keys that do not match and cannot be compared fully. Proceed?"; }
		}

		public static string DataComparisonNoObjects
		{
			get { return "There are no tables to compare: include at least one mapped table."; }
		}

		public static string DataComparisonDetailsPanel_btVisibleColumns_ToolTip
		{
			get { return "Choose the columns shown"; }
		}

		public static string DataCompareToolWindowCmdToolTip
		{
			get { return "Show the records of the selected table below or beside the tables"; }
		}
	}
}
