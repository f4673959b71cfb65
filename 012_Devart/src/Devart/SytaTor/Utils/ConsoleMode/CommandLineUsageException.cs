using System;
using Devart.Shell.Core.CommandLine;

namespace Devart.SytaTor.Utils.ConsoleMode
{
	/// <summary>
	/// A command line written wrongly: ends the run with the usage-error exit code (10).
	/// </summary>
	[Serializable]
	public class CommandLineUsageException : CommandLineException
	{
		public CommandLineUsageException (string message)
			: base(CommandLineExitCodes.UsageError, message)
		{
		}
	}
}
