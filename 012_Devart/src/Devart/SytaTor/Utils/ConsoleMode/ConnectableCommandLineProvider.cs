using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.IO;
using Devart.Shell;
using Devart.Shell.Core.CommandLine;

namespace Devart.SytaTor.Utils.ConsoleMode
{
	/// <summary>
	/// Base of the verbs that work on a server: reads /connection (a connection string), /password (put into it),
	/// /log (a file the run's messages are added to), /erroraction:ignore|abort and /abortonwarnings; resolves short
	/// option names; before the work makes the connection (PrepareConnections), and CheckConnection opens it or ends the
	/// run with exit code 40.
	/// </summary>
	public abstract class ConnectableCommandLineProvider : CommandLineProviderBase
	{
		public const string ConnectionKey = "connection";
		public const string PasswordKey = "password";
		public const string LogKey = "log";
		public const string ErrorActionKey = "erroraction";
		public const string AbortOnWarningsKey = "abortonwarnings";

		private readonly bool connectionRequired;
		private readonly Dictionary<string, string> shortNames = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		private string password;
		private string logFile;
		private bool abortOnWarnings;
		private IDataConnectionSupport connectionSupport;

		/// <summary>
		/// What an error does to the run (/erroraction); Ignore unless the switch says otherwise.
		/// </summary>
		protected ErrorAction errorAction = ErrorAction.Ignore;

		/// <param name="providerId">The database provider whose connections the verb makes.</param>
		/// <param name="connectionRequired">True when the verb cannot run without /connection (exit code 10).</param>
		protected ConnectableCommandLineProvider (string providerId, bool connectionRequired = false)
		{
			ProviderId = providerId;
			this.connectionRequired = connectionRequired;
		}

		public string ProviderId { get; }

		/// <summary>
		/// The shell's container, where the verb's services are registered.
		/// </summary>
		public IIocContainer Container
		{
			get { return ServiceManager.GetContainer(); }
		}

		/// <summary>
		/// The /connection value, as given; from PrepareConnections on with /password put into it.
		/// </summary>
		public string ConnectionString { get; protected set; }

		/// <summary>
		/// A connection string a project file holds; used when /connection is not given.
		/// </summary>
		public string ProjectConnectionString { get; protected set; }

		/// <summary>
		/// The connection PrepareConnections made; null before.
		/// </summary>
		public IDataConnectionSupport ConnectionSupport
		{
			get { return connectionSupport; }
		}

		public override IDictionary<string, string> GetOptionsDescription (string argument, CommandLineOutputFormatType formatType)
		{
			return new Dictionary<string, string>
			{
				{ ConnectionKey, ConsoleSR.ConnectionOptionDescription },
				{ PasswordKey, ConsoleSR.PasswordOptionDescription },
				{ LogKey, ConsoleSR.LogOptionDescription },
				{ ErrorActionKey, ConsoleSR.ErrorActionOptionDescription },
				{ AbortOnWarningsKey, ConsoleSR.AbortOnWarningsOptionDescription },
			};
		}

		public override List<ExitCodeInfo> GetExitCodes ()
		{
			return new List<ExitCodeInfo>
			{
				new ExitCodeInfo(CommandLineExitCodes.Success, ShellSR.ErrorCodesSuccess),
				new ExitCodeInfo(CommandLineExitCodes.Error, ShellSR.ErrorCodesError),
				new ExitCodeInfo(CommandLineExitCodes.UsageError, ShellSR.ErrorCodesUsageError),
				new ExitCodeInfo(CommandLineExitCodes.IllegalArgumentDuplication, ShellSR.ErrorCodesIllegalArgumentDuplication),
				new ExitCodeInfo(CommandLineExitCodes.ServerConnectionFail, ConsoleSR.ErrorCodesServerConnectionFail),
			};
		}

		public override void ReadOption (string argument, ICommandLineOption option)
		{
			switch (GetFullOptionName(option.Name))
			{
				case ConnectionKey:
					if (string.IsNullOrEmpty(option.Value))
						throw new CommandLineUsageException(string.Format(ConsoleSR.OptionValueMissing, option.Name));
					ConnectionString = option.Value;
					break;
				case PasswordKey:
					password = option.Value ?? string.Empty;
					break;
				case LogKey:
					if (string.IsNullOrEmpty(option.Value))
						throw new CommandLineUsageException(string.Format(ConsoleSR.OptionValueMissing, option.Name));
					logFile = option.Value;
					break;
				case ErrorActionKey:
					ErrorAction action;
					if (!Enum.TryParse(option.Value, true, out action) || !Enum.IsDefined(typeof(ErrorAction), action))
						throw new CommandLineUsageException(string.Format(ConsoleSR.OptionValueInvalid, option.Value, option.Name));
					errorAction = action;
					break;
				case AbortOnWarningsKey:
					bool? value = ConvertToBool(option.Value);
					if (value == null)
						throw new CommandLineUsageException(string.Format(ConsoleSR.OptionValueInvalid, option.Value, option.Name));
					abortOnWarnings = value.Value;
					break;
				default:
					base.ReadOption(argument, option);
					break;
			}
		}

		/// <summary>
		/// Registers the short names first (unless the constructor did); a switch given twice, under its long or its
		/// short name, ends the run with exit code 11.
		/// </summary>
		public override void ValidateCommamdLine (ICommandLine cmd)
		{
			if (shortNames.Count == 0)
				RegisterShortNames();
			HashSet<string> names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			foreach (ICommandLineOption option in cmd.Options)
			{
				if (!names.Add(GetFullOptionName(option.Name)))
					throw new CommandLineException(CommandLineExitCodes.IllegalArgumentDuplication, string.Format(ConsoleSR.OptionDuplicated, option.Name));
			}
		}

		/// <summary>
		/// A verb with a connection needs /connection, or a project's connection.
		/// </summary>
		protected override string CheckForRequiredOptions (string argument)
		{
			if (connectionRequired && string.IsNullOrEmpty(ConnectionString) && string.IsNullOrEmpty(ProjectConnectionString))
				return ConnectionKey;
			return null;
		}

		protected override void BeforeDoWork (ICommandLine commandLine)
		{
			base.BeforeDoWork(commandLine);
			PrepareConnections();
		}

		protected override void AfterDoWork (ICommandLine commandLine)
		{
			connectionSupport?.Close();
			base.AfterDoWork(commandLine);
		}

		/// <summary>
		/// Makes the connection from /connection (else the project's), with /password put into it. A connection
		/// string that cannot be read is a usage error.
		/// </summary>
		protected virtual void PrepareConnections ()
		{
			string connectionString = string.IsNullOrEmpty(ConnectionString) ? ProjectConnectionString : ConnectionString;
			if (string.IsNullOrEmpty(connectionString))
				throw new CommandLineUsageException(string.Format(ConsoleSR.OptionMissing, ConnectionKey));
			try
			{
				if (password != null)
				{
					DbConnectionStringBuilder builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
					builder["Password"] = password;
					connectionString = builder.ConnectionString;
					if (!string.IsNullOrEmpty(ConnectionString))
						ConnectionString = connectionString;
				}
				connectionSupport = Container.Resolve<IDataConnectionService>().CreateConnection(ProviderId, connectionString).ConnectionSupport;
			}
			catch (ArgumentException exception)
			{
				throw new CommandLineUsageException(string.Format(ConsoleSR.ConnectionStringInvalid, exception.Message));
			}
		}

		/// <summary>
		/// Opens the connection; a server that cannot be reached or refuses the login ends the run with exit code 40.
		/// </summary>
		protected void CheckConnection ()
		{
			try
			{
				if (!ConnectionSupport.IsOpen)
					ConnectionSupport.Open();
			}
			catch (Exception exception) when (!(exception is CommandLineException))
			{
				throw new CommandLineException(CommandLineExitCodes.ServerConnectionFail, string.Format(ConsoleSR.ServerConnectionFailed, exception.Message), exception);
			}
		}

		protected virtual void RegisterShortNames ()
		{
		}

		protected void RegShortOptionName (string shortName, string name)
		{
			shortNames[shortName] = name;
		}

		/// <summary>
		/// The long name of an option given by its short name, in lower case.
		/// </summary>
		protected string GetFullOptionName (string name)
		{
			string fullName;
			return (shortNames.TryGetValue(name, out fullName) ? fullName : name).ToLowerInvariant();
		}

		/// <summary>
		/// An option given with a verb this provider does not serve is a usage error.
		/// </summary>
		protected virtual void ValidateOption (string argument, string optionName)
		{
			IDictionary<string, string> arguments = GetArgumentsDescription();
			if (arguments.Count > 0 && argument != null && !arguments.ContainsKey(argument))
				throw new CommandLineUsageException(string.Format(ConsoleSR.OptionNotForArgument, optionName, argument));
		}

		/// <summary>
		/// True when /abortonwarnings asks the first warning to end the run.
		/// </summary>
		protected bool AbortOnWarnings ()
		{
			return abortOnWarnings;
		}

		/// <summary>
		/// yes/y/true/on/1 and no/n/false/off/0 (the command-line editors write Y and N), in any case; a switch with no value
		/// is true; null for anything else.
		/// </summary>
		public static bool? ConvertToBool (string value)
		{
			switch ((value ?? "true").Trim().ToLowerInvariant())
			{
				case "yes":
				case "y":
				case "true":
				case "on":
				case "1":
					return true;
				case "no":
				case "n":
				case "false":
				case "off":
				case "0":
					return false;
				default:
					return null;
			}
		}

		/// <summary>
		/// Writes the message under its category (errors to the error stream) and to the log.
		/// </summary>
		protected void WriteCategoryLine (ErrorCategory category, string message)
		{
			string text = category == ErrorCategory.Message ? message : string.Format(CultureInfo.InvariantCulture, "{0}: {1}", category, message);
			if (category == ErrorCategory.Error)
				Output.WriteError(text);
			else
				Output.WriteMessage(text);
			WriteLogMessage(text);
		}

		/// <summary>
		/// A progress line under its key; an empty text clears it and writes nothing.
		/// </summary>
		protected void WriteProgressMessage (string text, string key)
		{
			if (!string.IsNullOrEmpty(text))
				Output.WriteProgress(text, key);
		}

		protected void StartProgressAnimation (string message)
		{
			Output.WriteMessage(message);
		}

		protected void StopProgressAnimation (string message)
		{
			Output.WriteMessage(message);
		}

		/// <summary>
		/// Adds the line, with the time, to the /log file when one was given.
		/// </summary>
		protected void WriteLogMessage (string text)
		{
			if (string.IsNullOrEmpty(logFile) || string.IsNullOrEmpty(text))
				return;
			File.AppendAllText(logFile, string.Format(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd HH:mm:ss} {1}{2}", DateTime.Now, text, Environment.NewLine));
		}
	}
}
