namespace Devart.SytaTor
{
	/// <summary>
	/// The texts of the text comparison (the DDL panes of a comparison).
	/// </summary>
	public static partial class TextCompareSR
	{
		public static string FormatDdlCmdText
		{
			get { return "Format DDL"; }
		}

		public static string FormatDdlCmdTooltip
		{
			get { return "Format the DDL of the compared objects"; }
		}

		public static string SortColumnsAndConstraintsText
		{
			get { return "Sort Columns Alphabetically"; }
		}

		public static string SortColumnsAndConstraintsTooltip
		{
			get { return "Sort the columns and constraints alphabetically"; }
		}

		public static string ViewHexTooltip
		{
			get { return "Hex View"; }
		}
	}
}
