namespace Devart.SytaTor.Utils.ConsoleMode
{
	/// <summary>
	/// The exit codes every command-line verb shares; a verb's own codes are added by a derived class.
	/// </summary>
	public class CommandLineExitCodes
	{
		public const int Success = 0;

		public const int Error = 1;

		public const int CtrlBreak = 2;

		public const int UsageError = 10;

		public const int IllegalArgumentDuplication = 11;

		public const int TrialExpired = 20;

		public const int ServerConnectionFail = 40;

		public const int AbortedOnWarning = 105;
	}
}
