/*
 * Supplies fixed English captions for the column mapping dialogs as read-only static properties of
 * the partial CompareRes class.
 */
namespace Devart.SytaTor
{
	/// <summary>
	/// Captions of the column mapping dialogs.
	/// </summary>
	public static partial class CompareRes
	{
		/// <summary>
		/// The ampersand marks R as the button's keyboard access key in Windows Forms.
		/// </summary>
		public static string DatabaseComparisonCustomColumnMappingForm_btReset_Text
		{
			get { return "&Reset"; }
		}

		public static string DatabaseComparisonCustomColumnMappingForm_lbColumns_Text
		{
			get { return "Columns mapping:"; }
		}

		public static string DatabaseComparisonCustomColumnMappingForm_lbDetails_Text
		{
			get { return "Columns details:"; }
		}

		public static string DatabaseComparisonCustomColumnMappingForm_this_Text
		{
			get { return "Column Mapping"; }
		}

		public static string DataComparisonCustomColumnMappingForm_lbKeys_Text
		{
			get { return "Comparison key:"; }
		}
	}
}
