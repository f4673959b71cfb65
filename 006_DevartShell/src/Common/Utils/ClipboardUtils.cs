using System.Windows.Forms;

namespace Devart.Shell.Common.Utils
{
	/// <summary>
	/// Puts text on the clipboard.
	/// </summary>
	public static class ClipboardUtils
	{
		/// <summary>
		/// Sets the text; copy keeps it there after the program ends.
		/// </summary>
		public static void SetDataToClipboard (string text)
		{
			SetDataToClipboard(text, true);
		}

		public static void SetDataToClipboard (string text, bool copy)
		{
			Clipboard.SetDataObject(new DataObject(DataFormats.UnicodeText, text), copy);
		}

		/// <summary>
		/// Sets the text in the clipboard format given (DataFormats.Text...); it stays there after the program ends.
		/// </summary>
		public static void SetDataToClipboard (string text, string format)
		{
			Clipboard.SetDataObject(new DataObject(format, text), true);
		}
	}
}
