namespace Devart.Shell
{
	/// <summary>
	/// How grave a reported problem is.
	/// </summary>
	public enum ErrorCategory
	{
		Error,
		Warning,
		Message
	}
}
