using System.Drawing;

namespace Devart.Shell
{
	/// <summary>
	/// The fonts the shell's screens share: the user-interface font and its bold face.
	/// </summary>
	public static class VisualStyleConstants
	{
		private static Font fontUI;
		private static Font fontUIBold;

		/// <summary>
		/// The message-box font's family at 9 pt, the size Windows gives it and the screens are laid out for.
		/// </summary>
		public static Font FontUI
		{
			get { return fontUI ?? (fontUI = new Font((SystemFonts.MessageBoxFont ?? System.Windows.Forms.Control.DefaultFont).FontFamily, 9f)); }
		}

		public static Font FontUIBold
		{
			get { return fontUIBold ?? (fontUIBold = new Font(FontUI, FontStyle.Bold)); }
		}
	}
}
