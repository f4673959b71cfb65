// Stand-in for DevExpress.Utils.Drawing.GraphicsCache, ObjectState and ScaleDPI (DevExpress WinForms is not served):
// a Graphics with cached pens and brushes.
using System.Collections.Generic;
using System.Drawing;

namespace DevExpress.Utils.Drawing
{
	public enum ObjectState
	{
		Normal = 0,
		Hot = 1,
		Pressed = 2,
		Disabled = 4,
		Selected = 8
	}

	public class ScaleDPI
	{
		private readonly float scaleX;
		private readonly float scaleY;

		public ScaleDPI(Graphics graphics)
		{
			scaleX = graphics == null ? 1f : graphics.DpiX / 96f;
			scaleY = graphics == null ? 1f : graphics.DpiY / 96f;
		}

		public float ScaleFactorVert => scaleY;

		public Size ScaleSize(Size size) => new Size(ScaleHorizontal(size.Width), ScaleVertical(size.Height));

		public int ScaleHorizontal(int value) => (int)(value * scaleX);

		public int ScaleVertical(int value) => (int)(value * scaleY);

		public System.Windows.Forms.Padding ScalePadding(System.Windows.Forms.Padding padding) => new System.Windows.Forms.Padding(ScaleHorizontal(padding.Left), ScaleVertical(padding.Top), ScaleHorizontal(padding.Right), ScaleVertical(padding.Bottom));
	}

	public class GraphicsCache : System.IDisposable
	{
		private readonly Dictionary<Color, SolidBrush> brushes = new Dictionary<Color, SolidBrush>();
		private readonly Dictionary<(Color, int), Pen> pens = new Dictionary<(Color, int), Pen>();

		public GraphicsCache(Graphics graphics)
		{
			Graphics = graphics;
			ScaleDPI = new ScaleDPI(graphics);
		}

		public Graphics Graphics { get; }

		/// <summary>The drawing arguments: the cache's own graphics.</summary>
		public GraphicsCache PaintArgs
		{
			// Returns the cache itself, whereas DevExpress gives a PaintEventArgs for the same
			// graphics.
			get { return this; }
		}

		public PaintHelper Paint { get; } = new PaintHelper();

		/// <summary>Frees the brushes and pens made for the graphics (not the graphics itself).</summary>
		public void Dispose()
		{
			foreach (SolidBrush brush in brushes.Values)
				brush.Dispose();
			foreach (Pen pen in pens.Values)
				pen.Dispose();
			brushes.Clear();
			pens.Clear();
		}

		public ScaleDPI ScaleDPI { get; }

		public SolidBrush GetSolidBrush(Color color)
		{
			if (!brushes.TryGetValue(color, out var brush))
				brushes[color] = brush = new SolidBrush(color);
			return brush;
		}

		public Pen GetPen(Color color, int width)
		{
			if (!pens.TryGetValue((color, width), out var pen))
				pens[(color, width)] = pen = new Pen(color, width);
			return pen;
		}

		public SizeF CalcTextSize(string text, Font font, StringFormat format, int maxWidth, int maxHeight)
		{
			return Graphics.MeasureString(text ?? string.Empty, font, new SizeF(maxWidth, maxHeight), format);
		}

		public void FillRectangle(Color color, Rectangle rect) => Graphics.FillRectangle(GetSolidBrush(color), rect);

		public void FillRectangle(Brush brush, Rectangle rect) => Graphics.FillRectangle(brush, rect);

		public void DrawRectangle(Pen pen, Rectangle rect) => Graphics.DrawRectangle(pen, rect);

		public void DrawString(string text, Font font, Brush brush, Rectangle rect, StringFormat format)
			=> Graphics.DrawString(text, font, brush, rect, format);

		public Pen GetPen(Color color) => GetPen(color, 1);

		public SizeF CalcTextSize(string text, Font font, StringFormat format, int maxWidth)
		{
			return Graphics.MeasureString(text ?? string.Empty, font, maxWidth, format);
		}

		public System.Drawing.Drawing2D.SmoothingMode SmoothingMode
		{
			get { return Graphics.SmoothingMode; }
			set { Graphics.SmoothingMode = value; }
		}

		public void FillPolygon(Point[] points, Color color) => Graphics.FillPolygon(GetSolidBrush(color), points);

		public void DrawLines(Point[] points, Color color, int width) => Graphics.DrawLines(GetPen(color, width), points);
	}
}
