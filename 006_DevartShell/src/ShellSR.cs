/*
 * Read-only static properties that return fixed English texts naming the outcomes of a run:
 * success, a general error, a stop by Ctrl+Break, a command-line usage error, an option given
 * twice and an expired trial. None takes format arguments.
 */
namespace Devart.Shell
{
	/// <summary>
	/// The shell's texts (partial: each part adds the texts its callers name).
	/// </summary>
	public static partial class ShellSR
	{
		public static string ErrorCodesSuccess
		{
			get { return "Success"; }
		}

		public static string ErrorCodesError
		{
			get { return "An error happened during the run"; }
		}

		public static string ErrorCodesCtrlBreak
		{
			get { return "The run was stopped with Ctrl+Break"; }
		}

		public static string ErrorCodesUsageError
		{
			get { return "Command line usage error"; }
		}

		public static string ErrorCodesIllegalArgumentDuplication
		{
			get { return "An option is given more than once"; }
		}

		public static string ErrorCodesTrialExpired
		{
			get { return "The trial period has expired"; }
		}
	}
}
