// Stand-in for DevExpress.Utils.Paint.XPaint (GraphicsCache.Paint; DevExpress WinForms is not served): draws a text whose
// matched parts are highlighted.
using System.Drawing;
using CharacterRange = DevExpress.Utils.Text.CharacterRange;

namespace DevExpress.Utils.Drawing
{
	public class PaintHelper
	{
		/// <summary>
		/// Draws the text in the appearance, then each matched range over it in the highlight colours.
		/// </summary>
		public void DrawMultiColorString(GraphicsCache cache, Rectangle bounds, string text, CharacterRange[] ranges, AppearanceObject appearance, StringFormat format, Color highlightForeColor, Color highlightBackColor, bool useBoldFont)
		{
			appearance.DrawString(cache, text, bounds, format);
			if (string.IsNullOrEmpty(text) || ranges == null)
				return;
			Font font = appearance.Font ?? SystemFonts.DefaultFont;
			foreach (CharacterRange range in ranges)
			{
				if (range.First < 0 || range.Length <= 0 || range.First + range.Length > text.Length)
					continue;
				float left = bounds.X + cache.Graphics.MeasureString(text.Substring(0, range.First), font, bounds.Width, format).Width;
				SizeF size = cache.Graphics.MeasureString(text.Substring(range.First, range.Length), font, bounds.Width, format);
				RectangleF part = new RectangleF(left, bounds.Y, size.Width, bounds.Height);
				cache.Graphics.FillRectangle(cache.GetSolidBrush(highlightBackColor), part);
				cache.Graphics.DrawString(text.Substring(range.First, range.Length), font, cache.GetSolidBrush(highlightForeColor), part, format);
			}
		}

		/// <summary>The focus frame of a cell in the colours of its text and background.</summary>
		public void DrawFocusRectangle(Graphics graphics, Rectangle bounds, Color foreColor, Color backColor)
		{
			System.Windows.Forms.ControlPaint.DrawFocusRectangle(graphics, bounds, foreColor, backColor);
		}
	}
}
