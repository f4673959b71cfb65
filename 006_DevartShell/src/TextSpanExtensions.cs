using System.Drawing;

namespace Devart.Shell
{
	public static class TextSpanExtensions
	{
		/// <summary>
		/// The span moved by the columns and lines given (a span of a text placed into a larger one).
		/// </summary>
		public static TextSpan Shift(this TextSpan span, int columns, int lines)
		{
			return new TextSpan(new Point(span.Start.X + columns, span.Start.Y + lines), new Point(span.End.X + columns, span.End.Y + lines));
		}
	}
}
