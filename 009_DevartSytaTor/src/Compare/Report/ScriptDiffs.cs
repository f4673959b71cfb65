namespace Devart.SytaTor.Compare.Report
{
	/// <summary>
	/// How a report shows the differences of two scripts.
	/// </summary>
	public enum ScriptDiffs
	{
		RemovedAddedLines,
		CrossedOutWords
	}
}
