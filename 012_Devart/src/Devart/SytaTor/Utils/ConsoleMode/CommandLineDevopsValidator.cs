using System;
using System.Collections.Generic;
using System.Linq;
using Devart.Shell;
using Devart.Shell.Core.CommandLine;

namespace Devart.SytaTor.Utils.ConsoleMode
{
	/// <summary>
	/// The switches a build pipeline passes to every verb (DevopsOptions); a verb skips them when it reads its own
	/// options. They are allowed only where the feature named in the constructor is on.
	/// </summary>
	public class CommandLineDevopsValidator
	{
		/// <summary>
		/// The pipeline's switches: where to write the pipeline's messages, and its build number.
		/// </summary>
		public static readonly string[] DevopsOptions = { "devopsoutput", "devopsbuild" };

		private readonly string feature;

		public CommandLineDevopsValidator (string feature)
		{
			this.feature = feature;
		}

		public bool IsDevopsOption (ICommandLineOption option)
		{
			return DevopsOptions.Contains(option.Name, StringComparer.OrdinalIgnoreCase);
		}

		/// <summary>
		/// A pipeline switch where the feature is off is a usage error.
		/// </summary>
		public void Validate (ICommandLine commandLine)
		{
			ICommandLineOption option = commandLine.Options.FirstOrDefault(IsDevopsOption);
			if (option != null && !ServiceManager.Features.IsAvailable(feature))
				throw new CommandLineUsageException(string.Format("The option /{0} is not available in this edition.", option.Name));
		}
	}
}
