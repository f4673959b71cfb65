namespace Devart.SytaTor
{
	/// <summary>
	/// Texts of the data comparison's conflict page.
	/// </summary>
	public static partial class CompareRes
	{
		public static string DataComparisonResultsControl_lbSourceConflict_Text
		{
			get { return "In Source"; }
		}

		public static string DataComparisonResultsControl_lbTargetConflict_Text
		{
			get { return "In Target"; }
		}
	}
}
