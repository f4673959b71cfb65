namespace Devart.SytaTor.Documenter
{
	/// <summary>
	/// What a repository error handler does with a server's error: report it and go on reading, or stop.
	/// </summary>
	public enum ErrorHandlingMode
	{
		Continue,
		Stop
	}
}
