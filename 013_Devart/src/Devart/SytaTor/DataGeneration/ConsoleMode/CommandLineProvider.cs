/*
 * Implements a command-line verb that fills a data generation project's tables in a database.
 * ReadOption captures /projfile and leaves other options to the base class.
 * CheckForRequiredOptions then loads the project before the base check runs. DoWorkInternal
 * connects, runs the population while printing its messages, and always closes the connection.
 * Failures end as CommandLineException with an exit code: a usage error for a missing or
 * unreadable project or an empty option value, and a general error for anything thrown during
 * population.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Devart.Shell;
using Devart.Shell.Core.CommandLine;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.MySql;
using Devart.SytaTor.DataGeneration.Options;
using Devart.SytaTor.DataGeneration.Serialization;
using Devart.SytaTor.Utils.ConsoleMode;

namespace Devart.SytaTor.DataGeneration.ConsoleMode
{
	/// <summary>
	/// The "generatedata" verb: loads the .dgen project given by /projfile, connects to /connection (else the
	/// project's connection; /password is put into it), and fills each checked table of the project with its row
	/// count. Every table is checked before any row is written.
	/// </summary>
	internal abstract class CommandLineProvider : ConnectableCommandLineProvider
	{
		public const string ProjectFileKey = "projfile";

		private string projectFile;
		private DgDocument document;

		protected CommandLineProvider(string providerId)
			: base(providerId, true)
		{
		}

		public override string OperationDescription
		{
			get { return "Populates the tables of a data generation project (.dgen) with generated data."; }
		}

		public override IDictionary<string, string> GetOptionsDescription(string argument, CommandLineOutputFormatType formatType)
		{
			IDictionary<string, string> options = base.GetOptionsDescription(argument, formatType);
			// Adds the project file option to the descriptions the base class returns.
			options[ProjectFileKey] = "The data generation project file (.dgen).";
			return options;
		}

		public override void ReadOption(string argument, ICommandLineOption option)
		{
			switch (GetFullOptionName(option.Name))
			{
				case ProjectFileKey:
					projectFile = RequireValue(option);
					break;
				default:
					base.ReadOption(argument, option);
					break;
			}
		}

		/// <summary>
		/// The project is read here, so its connection stands in for a missing /connection.
		/// </summary>
		protected override string CheckForRequiredOptions(string argument)
		{
			// Returning the key reports the missing option, and nothing is loaded when /projfile
			// is absent.
			if (string.IsNullOrEmpty(projectFile))
				return ProjectFileKey;
			IIocContainer container = ServiceManager.GetContainer();
			// An existing IDgDocumentConverter registration is kept; the MySQL converter is
			// registered only when none exists.
			if (!container.IsRegistered<IDgDocumentConverter>())
				container.RegisterInstance<IDgDocumentConverter>(new MySqlDgDocumentConverter(container));
			// The loaded document stays in a field, so DoWorkInternal depends on this check having
			// run first.
			document = LoadProject();
			ProjectConnectionString = document.Connection;
			return base.CheckForRequiredOptions(argument);
		}

		protected override int DoWorkInternal(ICommandLine commandLine)
		{
			CheckConnection();
			// The connection support is read once into a local, so the same object is closed in
			// finally even when population fails.
			IDataConnectionSupport connectionSupport = ConnectionSupport;
			try
			{
				new DgPopulation(document, connectionSupport).Run(message => WriteCategoryLine(ErrorCategory.Message, message));
				return CommandLineExitCodes.Success;
			}
			catch (Exception exception) when (!(exception is CommandLineException))
			{
				throw new CommandLineException(CommandLineExitCodes.Error, "Data generation failed: " + (exception.InnerException ?? exception).Message, exception);
			}
			finally
			{
				connectionSupport.Close();
			}
		}

		private DgDocument LoadProject()
		{
			// A missing file is reported as a usage error that names the path, before any load is
			// tried.
			if (!File.Exists(projectFile))
				throw new CommandLineException(CommandLineExitCodes.UsageError, string.Format("The project file '{0}' is not found.", projectFile));
			try
			{
				return DgDocument.Load(projectFile);
			}
			catch (InvalidDataException exception)
			{
				throw new CommandLineException(CommandLineExitCodes.UsageError, exception.Message, exception);
			}
		}

		private static string RequireValue(ICommandLineOption option)
		{
			// An empty value counts as missing, as for /projfile given with nothing after it.
			if (string.IsNullOrEmpty(option.Value))
				throw new CommandLineException(CommandLineExitCodes.UsageError, string.Format("The option /{0} needs a value.", option.Name));
			return option.Value;
		}
	}
}
