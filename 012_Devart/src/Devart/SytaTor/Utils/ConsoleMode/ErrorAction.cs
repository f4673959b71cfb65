namespace Devart.SytaTor.Utils.ConsoleMode
{
	/// <summary>
	/// What a command-line run does when an error happens: goes on (Ignore) or ends with exit code 1 (Abort).
	/// </summary>
	public enum ErrorAction
	{
		Ignore,
		Abort
	}
}
