using System;
using System.Collections.Generic;

namespace Devart.Shell.Core.CommandLine
{
	/// <summary>
	/// The run of one verb: each switch goes to ReadOption, a required switch that is missing ends the run with exit code 10,
	/// then BeforeDoWork, DoWorkInternal and AfterDoWork. A CommandLineException ends the run with its exit code.
	/// </summary>
	public abstract class CommandLineProviderBase : ICommandLineProvider
	{
		private IOutput output;

		public IOutput Output
		{
			get { return output ?? (output = new ConsoleOutput()); }
			set { output = value; }
		}

		public virtual string OperationDescription
		{
			get { return string.Empty; }
		}

		public virtual IDictionary<string, string> GetArgumentsDescription ()
		{
			return new Dictionary<string, string>();
		}

		public virtual IDictionary<string, string> GetOptionsDescription (string argument, CommandLineOutputFormatType formatType)
		{
			return new Dictionary<string, string>();
		}

		public virtual List<ExitCodeInfo> GetExitCodes ()
		{
			return new List<ExitCodeInfo> { new ExitCodeInfo(0, "Success"), new ExitCodeInfo(10, "Command line usage error") };
		}

		/// <summary>
		/// An option the provider does not know is a usage error.
		/// </summary>
		public virtual void ReadOption (string argument, ICommandLineOption option)
		{
			throw new CommandLineException(CommandLineShell.UsageErrorExitCode, string.Format("Unknown option: /{0}", option.Name));
		}

		/// <summary>
		/// A switch given twice is an illegal duplication (exit code 11).
		/// </summary>
		public virtual void ValidateCommamdLine (ICommandLine cmd)
		{
			HashSet<string> names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			foreach (ICommandLineOption option in cmd.Options)
			{
				if (!names.Add(option.Name))
					throw new CommandLineException(11, string.Format("The option /{0} is given more than once.", option.Name));
			}
		}

		/// <summary>
		/// Returns the name of a required option that is missing, or null.
		/// </summary>
		protected virtual string CheckForRequiredOptions (string argument)
		{
			return null;
		}

		protected virtual void BeforeDoWork (ICommandLine commandLine)
		{
		}

		protected abstract int DoWorkInternal(ICommandLine commandLine);

		protected virtual void AfterDoWork (ICommandLine commandLine)
		{
		}

		public int DoWork (ICommandLine commandLine)
		{
			try
			{
				ValidateCommamdLine(commandLine);
				foreach (ICommandLineOption option in commandLine.Options)
					ReadOption(commandLine.Argument, option);
				string missing = CheckForRequiredOptions(commandLine.Argument);
				if (missing != null)
					throw new CommandLineException(CommandLineShell.UsageErrorExitCode, string.Format("The required option /{0} is missing.", missing));
				BeforeDoWork(commandLine);
				int exitCode = DoWorkInternal(commandLine);
				AfterDoWork(commandLine);
				return exitCode;
			}
			catch (CommandLineException exception)
			{
				Output.WriteError(exception.Message);
				return exception.ExitCode;
			}
			catch (Exception exception) when (!(exception is OperationCanceledException))
			{
				// Any other failure (a report written into a folder that does not exist) ends the run with the error exit code, 1.
				Output.WriteError(exception.GetBaseException().Message);
				return 1;
			}
		}
	}
}
