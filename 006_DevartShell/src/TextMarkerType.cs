namespace Devart.Shell
{
	/// <summary>
	/// How an editor mark is drawn.
	/// </summary>
	public enum TextMarkerType
	{
		BackgroundHighlight,
		StatementBreakpoint,
		LineExecution,
		ContentPhrase
	}
}
