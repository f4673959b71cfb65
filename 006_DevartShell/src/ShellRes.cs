/*
 * Fixed English texts for the error list's buttons, columns and item count, each a read-only
 * property named after its window and control. Texts with placeholders are format strings the
 * caller fills in.
 */
namespace Devart.Shell
{
	/// <summary>
	/// The texts of the shell's windows (partial: each part adds the texts its callers name).
	/// </summary>
	public static partial class ShellRes
	{
		/// <summary>
		/// {0} is filled in by the caller with String.Format, for example 3 gives "3 In Active
		/// Document".
		/// </summary>
		public static string ErrorListControl_btActiveDocument_Caption
		{
			get { return "{0} In Active Document"; }
		}

		public static string ErrorListControl_btErrors_Caption
		{
			get { return "{0} Errors"; }
		}

		public static string ErrorListControl_btMessages_Caption
		{
			get { return "{0} Messages"; }
		}

		public static string ErrorListControl_btWarnings_Caption
		{
			get { return "{0} Warnings"; }
		}

		public static string ErrorListControl_colColumn_ColumnName
		{
			get { return "Column"; }
		}

		public static string ErrorListControl_colDescription_ColumnName
		{
			get { return "Description"; }
		}

		public static string ErrorListControl_colImage_ColumnName
		{
			get { return "Image"; }
		}

		public static string ErrorListControl_colLine_ColumnName
		{
			get { return "Line"; }
		}

		public static string ErrorListControl_colLocation_ColumnName
		{
			get { return "File"; }
		}

		public static string ErrorListControl_colNumber_ColumnName
		{
			get { return "Number"; }
		}

		/// <summary>
		/// {0} is the number of items shown and {1} the total, so 5 and 12 give "5 of 12 items
		/// displayed".
		/// </summary>
		public static string ErrorListControl_lbDisplayedItemsCount_Caption
		{
			get { return "{0} of {1} items displayed"; }
		}
	}
}
