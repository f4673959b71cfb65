namespace Devart.SytaTor
{
	/// <summary>
	/// The texts of a text viewer's word wrap, line number and white space switches.
	/// </summary>
	public static partial class TextCompareSR
	{
		public static string WordWrapCmdText
		{
			get { return "Word Wrap"; }
		}

		public static string WordWrapCmdTooltip
		{
			get { return "Wrap long lines"; }
		}

		public static string ShowLineNumbersCmdText
		{
			get { return "Line Numbers"; }
		}

		public static string ShowLineNumbersCmdTooltip
		{
			get { return "Show line numbers"; }
		}

		public static string ViewWhiteSpaceText
		{
			get { return "View White Space"; }
		}

		public static string ViewWhiteSpaceTooltip
		{
			get { return "Show spaces and tabs"; }
		}
	}
}
