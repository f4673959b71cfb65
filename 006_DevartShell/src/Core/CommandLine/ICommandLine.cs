using System.Collections.Generic;

namespace Devart.Shell.Core.CommandLine
{
	/// <summary>
	/// A parsed command line: the verb its first switch names, and the switches after it.
	/// </summary>
	public interface ICommandLine
	{
		string Argument { get; }

		IList<ICommandLineOption> Options { get; }
	}
}
