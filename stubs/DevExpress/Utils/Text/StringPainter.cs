// Stand-in for DevExpress.Utils.Text.StringPainter (DevExpress WinForms is not served): wrapped text drawn and measured
// in an appearance's font within a width.
using System.Drawing;
using DevExpress.Utils.Drawing;

namespace DevExpress.Utils.Text
{
	public class StringPainter
	{
		public StringInfo Calculate(Graphics graphics, AppearanceObject appearance, string text, int maxWidth)
		{
			SizeF size = graphics.MeasureString(text ?? string.Empty, appearance.Font ?? SystemFonts.DefaultFont, System.Math.Max(1, maxWidth));
			return new StringInfo(new Rectangle(0, 0, (int)System.Math.Ceiling(size.Width), (int)System.Math.Ceiling(size.Height)));
		}

		public void DrawString(GraphicsCache cache, AppearanceObject appearance, string text, Rectangle bounds)
		{
			appearance.DrawString(cache, text, bounds);
		}

		public static StringPainter Default { get; } = new StringPainter();

		/// <summary>Writes the text in the bounds; the stand-in lays it out as the appearance says, not as the options.</summary>
		public void DrawString(GraphicsCache cache, AppearanceObject appearance, string text, Rectangle bounds, TextOptions options)
		{
			appearance.DrawString(cache, text, bounds);
		}
	}

	public class StringInfo
	{
		public StringInfo(Rectangle bounds)
		{
			Bounds = bounds;
		}

		public Rectangle Bounds { get; }
	}
}
