namespace Devart.Shell
{
	/// <summary>
	/// A stretch of text from (StartColumn, StartLine) to (EndColumn, EndLine).
	/// </summary>
	public struct TextSpan
	{
		public static readonly TextSpan Empty = new TextSpan();

		public TextSpan (int startColumn, int startLine, int endColumn, int endLine)
		{
			StartColumn = startColumn;
			StartLine = startLine;
			EndColumn = endColumn;
			EndLine = endLine;
		}

		public int StartColumn { get; }

		public int StartLine { get; }

		public int EndColumn { get; }

		public int EndLine { get; }

		public bool IsEmpty
		{
			get { return StartColumn == EndColumn && StartLine == EndLine; }
		}
	}
}
