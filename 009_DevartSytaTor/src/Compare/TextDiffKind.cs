namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// How a line of the source text stands to the line of the target text beside it.
	/// </summary>
	public enum TextDiffKind
	{
		Equal,
		Changed,
		SourceOnly,
		TargetOnly,
	}
}
