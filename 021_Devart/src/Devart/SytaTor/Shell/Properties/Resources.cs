/*
 * Holds the fixed English captions of the scroll bar options page: its name, its description, and
 * the label and check box texts for the markers drawn over the editor's vertical scroll bar. Each
 * property returns a literal, so every read yields the same string.
 */
namespace Devart.SytaTor.Shell.Properties
{
	/// <summary>
	/// The texts of the studio shell's pages.
	/// </summary>
	internal static partial class Resources
	{
		public static string ScrollBarOptionPageName
		{
			get { return "Scroll Bar"; }
		}

		public static string ScrollBarSettingsOptionDescription
		{
			get { return "Markers shown over the text editor's vertical scroll bar"; }
		}

		public static string ScrollBarOptionPage_lbDisplay_Text
		{
			get { return "Display"; }
		}

		public static string ScrollBarOptionPage_chkShowAnnotationOverVerticalScrollBar_Text
		{
			get { return "Show annotations over vertical scroll bar"; }
		}

		public static string ScrollBarOptionPage_chkShowChanges_Text
		{
			get { return "Show changes"; }
		}

		public static string ScrollBarOptionPage_chkShowMarks_Text
		{
			get { return "Show marks"; }
		}

		public static string ScrollBarOptionPage_chkShowErrorsAndWarnings_Text
		{
			get { return "Show errors and warnings"; }
		}

		public static string ScrollBarOptionPage_chkShowCaretPosition_Text
		{
			get { return "Show caret position"; }
		}
	}
}
