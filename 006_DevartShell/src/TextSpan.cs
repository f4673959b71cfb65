namespace Devart.Shell
{
	/// <summary>
	/// A stretch of a text: where it starts and how many characters it holds.
	/// </summary>
	public struct TextSpan
	{
		public static readonly TextSpan Empty = new TextSpan();

		public TextSpan (int start, int length)
		{
			Start = start;
			Length = length;
		}

		public int Start { get; }

		public int Length { get; }

		public int End
		{
			get { return Start + Length; }
		}

		public bool IsEmpty
		{
			get { return Length == 0; }
		}

		public override string ToString ()
		{
			return string.Format("[{0}..{1})", Start, End);
		}
	}
}
