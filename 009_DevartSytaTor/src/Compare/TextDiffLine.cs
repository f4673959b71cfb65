namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// One row of a side-by-side text comparison: the source's and the target's line shown in it (from 0; -1 where the side
	/// has no line there) and how they stand to each other.
	/// </summary>
	public sealed class TextDiffLine
	{
		public TextDiffLine(int sourceLine, int targetLine, TextDiffKind kind)
		{
			SourceLine = sourceLine;
			TargetLine = targetLine;
			Kind = kind;
		}

		public int SourceLine { get; }

		public int TargetLine { get; }

		public TextDiffKind Kind { get; }
	}
}
