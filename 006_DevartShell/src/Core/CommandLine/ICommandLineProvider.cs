using System.Collections.Generic;

namespace Devart.Shell.Core.CommandLine
{
	/// <summary>
	/// Runs one command-line verb and returns the process's exit code.
	/// </summary>
	public interface ICommandLineProvider
	{
		string OperationDescription { get; }

		IDictionary<string, string> GetArgumentsDescription();

		IDictionary<string, string> GetOptionsDescription(string argument, CommandLineOutputFormatType formatType);

		List<ExitCodeInfo> GetExitCodes();

		int DoWork(ICommandLine commandLine);
	}
}
