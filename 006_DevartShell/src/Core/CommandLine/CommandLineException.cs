using System;

namespace Devart.Shell.Core.CommandLine
{
	/// <summary>
	/// Ends a command-line run with ExitCode and the message.
	/// </summary>
	[Serializable]
	public class CommandLineException : Exception
	{
		public CommandLineException (int exitCode, string message)
			: base(message)
		{
			ExitCode = exitCode;
		}

		public CommandLineException (int exitCode, string message, Exception innerException)
			: base(message, innerException)
		{
			ExitCode = exitCode;
		}

		public int ExitCode { get; }
	}
}
