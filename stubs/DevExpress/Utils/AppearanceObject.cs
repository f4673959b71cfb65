// Stand-in for DevExpress.Utils.AppearanceObject and AppearanceOptions (DevExpress WinForms is not served):
// font and colours a control takes over; the control applies them when they change. Without a font of its own the
// appearance has the default font.
using System;
using System.Drawing;

namespace DevExpress.Utils
{
	public class AppearanceObject : IDisposable
	{
		public AppearanceObject()
		{
		}

		/// <summary>A copy of the appearance's settings.</summary>
		public AppearanceObject(AppearanceObject source)
		{
			if (source == null)
				return;
			font = source.font;
			foreColor = source.foreColor;
			backColor = source.backColor;
		}

		private Font font;
		private Color foreColor;
		private Color backColor;

		public event EventHandler Changed;

		public AppearanceOptions Options { get; } = new AppearanceOptions();

		public TextOptions TextOptions { get; } = new TextOptions();

		public Image Image { get; set; }

		/// <summary>The image list ImageIndex picks from (an ImageList or an image collection).</summary>
		public object ImageList { get; set; }

		public int ImageIndex { get; set; } = -1;

		public ContentAlignment ImageAlign { get; set; }

		/// <summary>The style added to the font, e.g. Bold.</summary>
		public FontStyle FontStyleDelta { get; set; }

		/// <summary>Points added to the font's size.</summary>
		public int FontSizeDelta { get; set; }

		public Font Font
		{
			get { return font ?? System.Drawing.SystemFonts.DefaultFont; }
			set { font = value; Options.UseFont = value != null; OnChanged(); }
		}

		public Color ForeColor
		{
			get { return foreColor; }
			set { foreColor = value; Options.UseForeColor = !value.IsEmpty; OnChanged(); }
		}

		public Color BackColor
		{
			get { return backColor; }
			set { backColor = value; Options.UseBackColor = !value.IsEmpty; OnChanged(); }
		}

		/// <summary>The string format of the text options: alignment and trimming.</summary>
		public StringFormat GetStringFormat()
		{
			StringFormat format = new StringFormat(StringFormatFlags.NoWrap);
			format.Alignment = TextOptions.HAlignment == HorzAlignment.Center ? StringAlignment.Center : TextOptions.HAlignment == HorzAlignment.Far ? StringAlignment.Far : StringAlignment.Near;
			format.LineAlignment = StringAlignment.Center;
			format.Trimming = TextOptions.Trimming == Trimming.EllipsisCharacter ? StringTrimming.EllipsisCharacter : TextOptions.Trimming == Trimming.EllipsisWord ? StringTrimming.EllipsisWord : StringTrimming.Character;
			return format;
		}

		/// <summary>Draws the text in the bounds with the font and colour of this appearance.</summary>
		public void DrawString(Drawing.GraphicsCache cache, string text, Rectangle bounds)
		{
			using (StringFormat format = GetStringFormat())
			using (Brush brush = new SolidBrush(ForeColor.IsEmpty ? SystemColors.ControlText : ForeColor))
				cache.Graphics.DrawString(text ?? string.Empty, Font ?? SystemFonts.DefaultFont, brush, bounds, format);
		}

		/// <summary>Draws the text in the bounds with the given format.</summary>
		public void DrawString(Drawing.GraphicsCache cache, string text, Rectangle bounds, StringFormat format)
		{
			cache.Graphics.DrawString(text ?? string.Empty, Font ?? SystemFonts.DefaultFont, cache.GetSolidBrush(GetForeColor()), bounds, format);
		}

		/// <summary>The text colour, or the system's where none is set.</summary>
		public Color GetForeColor() => ForeColor.IsEmpty ? SystemColors.ControlText : ForeColor;

		/// <summary>The background colour, or the window's where none is set.</summary>
		public Color GetBackColor() => BackColor.IsEmpty ? SystemColors.Window : BackColor;

		public Brush GetBackBrush(Drawing.GraphicsCache cache) => cache.GetSolidBrush(GetBackColor());

		public Brush GetForeBrush(Drawing.GraphicsCache cache) => cache.GetSolidBrush(GetForeColor());

		public Font GetFont() => Font ?? SystemFonts.DefaultFont;

		public void DrawString(Drawing.GraphicsCache cache, string text, Rectangle bounds, Brush foreBrush, StringFormat format)
		{
			cache.Graphics.DrawString(text ?? string.Empty, GetFont(), foreBrush, bounds, format);
		}

		public void DrawBackground(Drawing.GraphicsCache cache, Rectangle bounds) => cache.FillRectangle(GetBackBrush(cache), bounds);

		private void OnChanged()
		{
			Changed?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>The size of the text in the appearance's font, wrapped at width (0: on one line).</summary>
		public SizeF CalcTextSize(Graphics graphics, string text, int width)
		{
			Font textFont = Font ?? SystemFonts.DefaultFont;
			return width > 0 ? graphics.MeasureString(text ?? string.Empty, textFont, width) : graphics.MeasureString(text ?? string.Empty, textFont);
		}

		public void Dispose()
		{
		}

		/// <summary>The direction of a gradient background.</summary>
		public System.Drawing.Drawing2D.LinearGradientMode GradientMode { get; set; }

		/// <summary>The second colour of a gradient background.</summary>
		public Color BackColor2 { get; set; }

		public Color BorderColor { get; set; }
	}

	public class AppearanceOptions
	{
		public bool UseFont { get; set; }
		public bool UseForeColor { get; set; }
		public bool UseBackColor { get; set; }
		public bool UseTextOptions { get; set; }
		public bool UseImage { get; set; }
		public bool UseImageAlign { get; set; }
		public bool UseBorderColor { get; set; }
	}
}
