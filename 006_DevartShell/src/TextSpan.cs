using System.Drawing;

namespace Devart.Shell
{
	/// <summary>
	/// A stretch of a text from Start to End: X the column, Y the line, both from 0; End's column is not included.
	/// </summary>
	public struct TextSpan
	{
		public static readonly TextSpan Empty = new TextSpan();

		public TextSpan (Point start, Point end)
		{
			Start = start;
			End = end;
		}

		public TextSpan (int left, int top, int right, int bottom)
			: this(new Point(left, top), new Point(right, bottom))
		{
		}

		public Point Start { get; }

		public Point End { get; }

		public int Left
		{
			get { return Start.X; }
		}

		public int Top
		{
			get { return Start.Y; }
		}

		public int Right
		{
			get { return End.X; }
		}

		public int Bottom
		{
			get { return End.Y; }
		}

		public bool IsEmpty
		{
			get { return Start == End; }
		}

		public override string ToString ()
		{
			return string.Format("({0}, {1})-({2}, {3})", Start.X, Start.Y, End.X, End.Y);
		}
	}
}
