using System.Drawing;

namespace Devart.Shell
{
	public static class TextSpanExtensions
	{
		/// <summary>
		/// The span moved by columns and lines (X first, as TextSpan's points), for example (0, 4) by (1, 1) becomes (1, 5).
		/// </summary>
		public static TextSpan Shift(this TextSpan span, int columns, int lines)
		{
			return new TextSpan(new Point(span.Start.X + columns, span.Start.Y + lines), new Point(span.End.X + columns, span.End.Y + lines));
		}
	}
}
