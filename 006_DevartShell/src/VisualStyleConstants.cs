using System.Drawing;

namespace Devart.Shell
{
	/// <summary>
	/// The fonts the shell's screens share: the user-interface font and its bold face.
	/// </summary>
	public static class VisualStyleConstants
	{
		private static Font fontUIBold;

		public static Font FontUI
		{
			get { return SystemFonts.MessageBoxFont ?? System.Windows.Forms.Control.DefaultFont; }
		}

		public static Font FontUIBold
		{
			get { return fontUIBold ?? (fontUIBold = new Font(FontUI, FontStyle.Bold)); }
		}
	}
}
