/*
 * Supplies fixed English captions for the Customize Columns dialog as read-only static properties;
 * OK and Cancel carry no ampersand, so they get no access keys.
 */
namespace Devart.SytaTor
{
	/// <summary>
	/// Texts of the data comparison's column chooser.
	/// </summary>
	public static partial class CompareRes
	{
		public static string FormCustomizeColumns_btOk_Text
		{
			get { return "OK"; }
		}

		public static string FormCustomizeColumns_btCancel_Text
		{
			get { return "Cancel"; }
		}

		public static string FormCustomizeColumns_this_Text
		{
			get { return "Customize Columns"; }
		}

		public static string FormCustomizeColumns_chkAll_Properties_Caption
		{
			get { return "Select all"; }
		}

		public static string FormCustomizeColumns_chkSort_Properties_Caption
		{
			get { return "Sort alphabetically"; }
		}
	}
}
