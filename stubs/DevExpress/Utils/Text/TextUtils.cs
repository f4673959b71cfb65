// Stand-in for DevExpress.Utils.Text.TextUtils (DevExpress WinForms is not served): text measured in a font.
using System.Drawing;

namespace DevExpress.Utils.Text
{
	public static class TextUtils
	{
		public static Size GetStringSize(Graphics graphics, string text, Font font)
		{
			SizeF size = graphics.MeasureString(text ?? string.Empty, font ?? SystemFonts.DefaultFont);
			return new Size((int)System.Math.Ceiling(size.Width), (int)System.Math.Ceiling(size.Height));
		}
	}
}
