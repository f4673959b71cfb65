namespace Devart.Shell
{
	/// <summary>
	/// The text editor's texts.
	/// </summary>
	public static partial class TextEditorSR
	{
		public static string EditWordWrapCmdText
		{
			get { return "&Word Wrap"; }
		}

		public static string EditWordWrapCmdTooltip
		{
			get { return "Wrap long lines at the window's edge"; }
		}
	}
}
