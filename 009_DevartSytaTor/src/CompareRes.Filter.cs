/*
 * Holds the captions of the dialog where a WHERE expression is entered for the source and target
 * of a data comparison, then validated or shared by both sides. Every getter returns a fixed
 * literal.
 */
namespace Devart.SytaTor
{
	/// <summary>
	/// Texts of the data comparison's WHERE filter dialog.
	/// </summary>
	public static partial class CompareRes
	{
		public static string FilterForm_lbTarget_Text
		{
			get { return "&Target Expression"; }
		}

		public static string FilterForm_lbSource_Text
		{
			get { return "&Source Expression"; }
		}

		public static string FilterForm_lbDescription_Text
		{
			get { return "Specify a WHERE clause expression to prevent undesired rows being compared."; }
		}

		public static string FilterForm_chkSame_Properties_Caption
		{
			get { return "&Use the same expression for Source and Target"; }
		}

		public static string FilterForm_btnOk_Text
		{
			get { return "&OK"; }
		}

		public static string FilterForm_btnCancel_Text
		{
			get { return "&Cancel"; }
		}

		public static string FilterForm_this_Text
		{
			get { return "WHERE Filter"; }
		}

		public static string FilterForm_btnValidate_Text
		{
			get { return "Validate"; }
		}

		/// <summary>
		/// This is a composite format string, so {0} must be supplied: string.Format with "view"
		/// gives "A filter is not available for a view."
		/// </summary>
		public static string FilterForm_lbFilterNotAvailable_Text
		{
			get { return "A filter is not available for a {0}."; }
		}
	}
}
