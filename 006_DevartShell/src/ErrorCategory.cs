namespace Devart.Shell
{
	/// <summary>
	/// How grave a reported problem is. The error list shows 0 and 4 as messages, 3 as warnings and 1, 2, 5, 6 as errors;
	/// names that mean the same thing are aliases.
	/// </summary>
	public enum ErrorCategory
	{
		Information = 0,
		Info = Information,
		Message = Information,
		Error = 1,
		SyntaxError = Error,
		Exception = Error,
		Critical = 2,
		PredictableRuntimeError = Critical,
		Warning = 3,
		Hint = 4,
		Fatal = 5,
		UnrecoverableError = 6,
		Hidden = 7,
		None = 8
	}
}
