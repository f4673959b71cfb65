/*
 * Holds the messages, grid column headings and tool tips of the column mapping dialogs, where
 * columns are marked as keys, compared or synchronized. Each getter returns a fixed literal.
 */
namespace Devart.SytaTor
{
	/// <summary>
	/// Texts of the column mapping dialogs.
	/// </summary>
	public static partial class CompareSR
	{
		public static string ComparisonColumnUnmapped
		{
			get { return "Column {0} is not mapped: its values are not compared."; }
		}

		/// <summary>
		/// Takes two arguments: the column name as {0} and the column it is compared with as {1}.
		/// Passing fewer than two to string.Format throws a FormatException.
		/// </summary>
		public static string ComparisonColumnCompatible
		{
			get { return "Column {0} is compared with column {1}."; }
		}

		public static string ComparisonCompColumnName
		{
			get { return "Comp"; }
		}

		public static string ComparisonSyncColumnName
		{
			get { return "Sync"; }
		}

		public static string ComparisonKeyColumnToolTip
		{
			get { return "The rows are matched by the key columns"; }
		}

		public static string ComparisonCompColumnToolTip
		{
			get { return "The column's values are compared"; }
		}

		public static string ComparisonSyncColumnToolTip
		{
			get { return "The column's values are synchronized"; }
		}

		public static string Form_btOK_Text
		{
			get { return "OK"; }
		}

		public static string Form_btCancel_Text
		{
			get { return "Cancel"; }
		}
	}
}
