using System.Drawing;

namespace Devart.Shell
{
	public static class TextSpanExtensions
	{
		/// <summary>
		/// The span moved by lines and columns, for example (0, 4) by (1, 1) becomes (1, 5).
		/// </summary>
		public static TextSpan Shift(this TextSpan span, int lines, int columns)
		{
			return new TextSpan(new Point(span.Start.X + columns, span.Start.Y + lines), new Point(span.End.X + columns, span.End.Y + lines));
		}
	}
}
