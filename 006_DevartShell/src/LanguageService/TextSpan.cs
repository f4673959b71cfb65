using System.Drawing;

namespace Devart.Shell.LanguageService
{
	/// <summary>
	/// A stretch of text from Start to End (X the column, End's column not included; Y the line, from 0).
	/// </summary>
	public struct TextSpan
	{
		public TextSpan (Point start, Point end)
		{
			Start = start;
			End = end;
		}

		public TextSpan (int startX, int startY, int endX, int endY)
			: this(new Point(startX, startY), new Point(endX, endY))
		{
		}

		public Point Start { get; }

		public Point End { get; }
	}
}
