/*
 * Runs a schema or data comparison from the command line in fixed steps. ReadOption stores each
 * switch in a field, CheckForRequiredOptions tells the base which switch is missing, and
 * BeforeDoWork swaps in the log output. DoWorkInternal then loads or builds the comparison, runs
 * it, prints each differing object and a summary, and builds a synchronization for the report, the
 * saved script and the run on the target. The switches fill the report options before the report
 * is rendered, and errors become CommandLineException codes, so the exit code tells the outcome.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Devart.Shell;
using Devart.Shell.Core.CommandLine;
using Devart.SytaTor.Compare.Report;

namespace Devart.SytaTor.Compare.ConsoleMode
{
	/// <summary>
	/// The /schemacompare and /datacompare verbs: compares /source with /target (connection strings
	/// naming their database, or for a schema comparison scripts folders) or the sides of a saved /compfile document, prints what differs,
	/// writes a /report, and with /sync runs the synchronization script on the target or with
	/// /syncfile saves it. Exit codes: 0 when the sides are equal or were synchronized, 100 when
	/// differences stay, 40 when a server cannot be reached, 10 for a usage error.
	/// </summary>
	public abstract class CompareCommandLineProvider : CommandLineProviderBase
	{
		public const int DifferencesFound = 100;
		public const int ConnectionFailed = 40;

		/// <summary>
		/// Given by the subclass's constructor. It picks the service container and the provider of
		/// every connection created here.
		/// </summary>
		private readonly string providerId;
		private string source;
		private string target;
		private string compFile;
		private string password;
		private string reportFile;
		private string syncFile;
		/// <summary>
		/// Set by /sync; the switch's value is not read.
		/// </summary>
		private bool sync;
		private string compOptions;
		private string syncOptions;
		private string logFile;
		/// <summary>
		/// The command-line editor writes /IncludeSyncWarnings and /HideUnmodifiedColumns only to turn them off (as
		/// /IncludeSyncScript): they are on unless the command line says No.
		/// </summary>
		private readonly ComparisonReportOptionGroup reportOptions = new ComparisonReportOptionGroup { IncludeWarnings = true, HideUnmodifiedColumns = true };

		protected CompareCommandLineProvider(string providerId, ComparisonType comparisonType)
		{
			this.providerId = providerId;
			ComparisonType = comparisonType;
		}

		public ComparisonType ComparisonType { get; }

		private string Verb
		{
			get { return ComparisonType == ComparisonType.Schema ? "schemacompare" : "datacompare"; }
		}

		public override string OperationDescription
		{
			get { return ComparisonType == ComparisonType.Schema ? "Compares the schemas of two databases and synchronizes them." : "Compares the data of two databases and synchronizes it."; }
		}

		public override IDictionary<string, string> GetArgumentsDescription()
		{
			return new Dictionary<string, string> { { Verb, OperationDescription } };
		}

		public override IDictionary<string, string> GetOptionsDescription(string argument, CommandLineOutputFormatType formatType)
		{
			return new Dictionary<string, string>
			{
				{ "source", "The source: a connection string with its Database, or a scripts folder." },
				{ "target", "The target: a connection string with its Database, or a scripts folder." },
				{ "compfile", "A comparison document whose sides and options are used." },
				{ "password", "The password of the document's connections." },
				{ "report", "The file the HTML report is written to." },
				{ "sync", "Runs the synchronization script on the target." },
				{ "syncfile", "The file the synchronization script is saved to." },
				{ "compoptions", "Comparison options, as Name=Value pairs parted by semicolons." },
				{ "syncoptions", "Synchronization options, as Name=Value pairs parted by semicolons." },
				{ "reportformat", "The report's format (Html)." },
				{ "IncludeObjects", "The objects the report shows: All, Diff, SelectForSync, Filtered." },
				{ "log", "A file the messages are written to besides the console." },
			};
		}

		public override List<ExitCodeInfo> GetExitCodes()
		{
			return new List<ExitCodeInfo>
			{
				new ExitCodeInfo(0, "The sides are equal, or were synchronized"),
				new ExitCodeInfo(10, "Command line usage error"),
				new ExitCodeInfo(ConnectionFailed, "A server cannot be reached"),
				new ExitCodeInfo(DifferencesFound, "The sides differ"),
			};
		}

		public override void ReadOption(string argument, ICommandLineOption option)
		{
			// Switch names are matched ignoring case, so /Source and /SOURCE both fill source;
			// unmatched names go to the base provider.
			switch (option.Name.ToLowerInvariant())
			{
				case "source":
					source = option.Value;
					break;
				case "target":
					target = option.Value;
					break;
				case "compfile":
					compFile = option.Value;
					break;
				case "password":
					password = option.Value;
					break;
				case "report":
					reportFile = option.Value;
					break;
				case "sync":
					sync = true;
					break;
				case "syncfile":
					syncFile = option.Value;
					break;
				case "compoptions":
					compOptions = option.Value;
					break;
				case "syncoptions":
					syncOptions = option.Value;
					break;
				case "log":
					logFile = option.Value;
					break;
				// ParseEnum ignores case, so /reportformat:html passes, while any other ReportType
				// value is refused with code 10.
				case "reportformat":
					// The command line renders the HTML report only.
					if (ParseEnum<ReportType>(option) != ReportType.Html)
						throw new CommandLineException(10, "Only an HTML report is written from the command line: /reportformat:" + option.Value);
					break;
				case "includeobjects":
					reportOptions.IncludeObjects = ParseEnum<ReportIncludeObjects>(option);
					break;
				case "scriptdiffsstyle":
					reportOptions.ScriptDiffsStyle = ParseEnum<ScriptDiffs>(option);
					break;
				case "appendtimestampreport":
					reportOptions.AppendTimestamp = Flag(option);
					break;
				case "includecomparisonsettings":
					reportOptions.IncludeComparisonSettings = Flag(option);
					break;
				case "includesyncwarnings":
					reportOptions.IncludeWarnings = Flag(option);
					break;
				case "includesyncscript":
					reportOptions.IncludeSyncScript = Flag(option);
					break;
				case "differentpercolumns":
					reportOptions.DifferentPerColumns = Flag(option);
					break;
				case "includeobjectsdata":
					reportOptions.IncludeObjectsData = Flag(option);
					break;
				case "hideunmodifiedcolumns":
					reportOptions.HideUnmodifiedColumns = Flag(option);
					break;
				default:
					base.ReadOption(argument, option);
					break;
			}
		}

		protected override string CheckForRequiredOptions(string argument)
		{
			// A /compfile document supplies both sides, so nothing else is required. Otherwise a
			// missing source is reported before a missing target, and null means everything needed
			// is given.
			if (compFile != null)
				return null;
			return source == null ? "source" : target == null ? "target" : null;
		}

		protected override void BeforeDoWork(ICommandLine commandLine)
		{
			// Wrapping Output here, before the work starts, sends every later message and error to
			// the log as well.
			if (logFile != null)
				Output = new LogFileOutput(Output, logFile);
		}

		protected override int DoWorkInternal(ICommandLine commandLine)
		{
			// The container comes from the comparison service registered for this provider, so the
			// comparison, synchronization and folder providers all resolve from it.
			IIocContainer container = ServiceManager.GetContainer(providerId).Resolve<IComparisonService>().Container;
			IStorageComparison comparison = ComparisonType == ComparisonType.Schema ? (IStorageComparison)container.Resolve<ISchemaComparison>() : container.Resolve<IDataComparison>();
			try
			{
				// The document loads first, and /source, /target and /compoptions given with it
				// then replace its sides and override its options.
				if (compFile != null)
				{
					// The document's connections are opened through CreateConnection, so /password
					// is appended to each stored connection string.
					using (XmlReader reader = XmlReader.Create(compFile))
					{
						((DatabaseComparison)comparison).CreateSerializer().Deserialize(reader, new CompareSerializationSettings(comparison) { Moniker = compFile, CreateConnection = CreateConnection });
					}
				}
				if (source != null)
					comparison.SourceProvider = CreateProvider(container, source);
				if (target != null)
					comparison.TargetProvider = CreateProvider(container, target);
				SetOptions(comparison.Options, compOptions);
				// Start runs inside the try, so connection errors raised while comparing also map
				// to exit code 40.
				comparison.Start();
			}
			catch (Exception exception) when (exception is System.Data.Common.DbException || exception is System.Net.Sockets.SocketException)
			{
				throw new CommandLineException(ConnectionFailed, exception.Message);
			}
			catch (Exception exception) when (exception is XmlSerializationException || exception is InvalidOperationException)
			{
				throw new CommandLineException(10, exception.Message);
			}
			// Objects in every state except Equal are listed, NotComparable ones included,
			// although those do not count toward exit code 100.
			List<IComparisonObject> different = comparison.Result.ComparisonObjects.Where(o => o.State != ComparisonState.Equal).ToList();
			// The state name is padded to 15 characters and the type to 10, each followed by a
			// space, so when neither overflows, the type starts at the 17th character and the name
			// at the 28th.
			foreach (IComparisonObject obj in different)
				Output.WriteMessage(string.Format("{0,-15} {1,-10} {2}", CompareUtils.GetComparisonStateName(obj.State), obj.ObjectType, obj.Name) + Details(obj));
			// Count matches states exactly, so an object whose state equals none of the four,
			// NotComparable for one, is left out of them, and the four figures may sum to less
			// than the total.
			Output.WriteMessage(string.Format("{0} objects compared, {1} equal, {2} different, {3} only in the source, {4} only in the target.",
				comparison.Result.ComparisonObjects.Count, Count(comparison, ComparisonState.Equal), Count(comparison, ComparisonState.Different), Count(comparison, ComparisonState.Source), Count(comparison, ComparisonState.Target)));

			IStorageSynchronization synchronization = ComparisonType == ComparisonType.Schema ? (IStorageSynchronization)container.Resolve<ISchemaSynchronization>() : container.Resolve<IDataSynchronization>();
			// The synchronization is built even without /sync or /syncfile, because the schema
			// report is given it.
			synchronization.Initialize(comparison);
			SetOptions(synchronization.Options, syncOptions);
			if (reportFile != null)
				WriteReport(comparison, synchronization);
			if (syncFile != null)
			{
				// SynchronizeType is set before each Synchronize, so with both /syncfile and /sync
				// the script is saved first and then run against the target.
				synchronization.Options.SetValue("SynchronizeType", SynchronizeType.SaveToFile);
				synchronization.Options.SetValue("SynchronizationFileName", syncFile);
				synchronization.Synchronize();
				Output.WriteMessage("The synchronization script is saved to " + syncFile + ".");
			}
			if (sync)
			{
				synchronization.Options.SetValue("SynchronizeType", SynchronizeType.ExecuteAgainstServer);
				SynchronizationScript script = synchronization.Synchronize();
				Output.WriteMessage(string.Format("The target is synchronized ({0} statements).", script.Statements.Count));
				// After a run on the target the exit code is 0, whatever the comparison found.
				return 0;
			}
			// Without /sync, any difference other than NotComparable gives 100, so /syncfile alone
			// still ends with 100 when the sides differ.
			return different.Any(o => o.State != ComparisonState.NotComparable) ? DifferencesFound : 0;
		}

		/// <summary>
		/// Sets the options named in Name=Value;Name=Value, each value read as the option's type; an option the group has
		/// not, or a value it cannot take, is a usage error.
		/// </summary>
		private static void SetOptions(IOptionGroup options, string text)
		{
			// Null or empty text leaves the group as it is.
			if (string.IsNullOrEmpty(text))
				return;
			// Empty entries are dropped, so "A=1;;B=2" sets two options. A pair with no "=" is
			// reported as an unknown option.
			foreach (string pair in text.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
			{
				int separator = pair.IndexOf('=');
				// Only the name is trimmed. Everything after the first '=' is the value as
				// written, with its spaces and any further '=' signs.
				string name = (separator < 0 ? pair : pair.Substring(0, separator)).Trim();
				if (separator < 0 || !options.IsOptionSupported(name))
					throw new CommandLineException(10, "Unknown option: " + pair);
				string value = pair.Substring(separator + 1);
				object current = options.GetValue(name);
				try
				{
					// The option's current value picks the type: a null or a string keeps the
					// text, an enum parses by name ignoring case, and anything else converts with
					// the invariant culture. So with a current bool, "true" becomes true, and with
					// a current int, "3.5" fails with code 10.
					options.SetValue(name, current == null || current is string ? value : current is Enum ? Enum.Parse(current.GetType(), value, true) : Convert.ChangeType(value, current.GetType(), System.Globalization.CultureInfo.InvariantCulture));
				}
				catch (Exception exception) when (exception is FormatException || exception is ArgumentException || exception is OverflowException)
				{
					throw new CommandLineException(10, "Invalid option value: " + pair);
				}
			}
		}

		/// <summary>
		/// A switch that turns something on: given alone or Yes/True, No/False turns it off.
		/// </summary>
		private static bool Flag(ICommandLineOption option)
		{
			// A switch given with no value has a null Value and counts as Yes. Any word other than
			// yes, true, no or false is a usage error.
			switch ((option.Value ?? "Yes").ToLowerInvariant())
			{
				case "yes":
				case "true":
					return true;
				case "no":
				case "false":
					return false;
				default:
					throw new CommandLineException(10, string.Format("Invalid value of /{0}: {1}", option.Name, option.Value));
			}
		}

		private static T ParseEnum<T>(ICommandLineOption option) where T : struct
		{
			T value;
			// Case is ignored, and a missing value is a usage error just like an unknown one.
			if (option.Value == null || !Enum.TryParse(option.Value, true, out value))
				throw new CommandLineException(10, string.Format("Invalid value of /{0}: {1}", option.Name, option.Value));
			return value;
		}

		/// <summary>
		/// The run's messages and errors, also appended to the /log file.
		/// </summary>
		private sealed class LogFileOutput : IOutput
		{
			private readonly IOutput output;
			private readonly string path;

			public LogFileOutput(IOutput output, string path)
			{
				this.output = output;
				this.path = path;
			}

			public void Write(string text)
			{
				output.Write(text);
				// Each call opens the log file, appends to it and closes it, creating the file if
				// needed. Write adds no line break, while WriteMessage and WriteError add one.
				File.AppendAllText(path, text);
			}

			public void WriteMessage(string message)
			{
				output.WriteMessage(message);
				File.AppendAllText(path, message + Environment.NewLine);
			}

			public void WriteProgress(string message, string name)
			{
				// Progress goes to the console only, never to the log.
				output.WriteProgress(message, name);
			}

			public void WriteError(string message)
			{
				output.WriteError(message);
				File.AppendAllText(path, message + Environment.NewLine);
			}
		}

		private static int Count(IStorageComparison comparison, ComparisonState state)
		{
			return comparison.Result.ComparisonObjects.Count(o => o.State == state);
		}

		private static string Details(IComparisonObject obj)
		{
			// Only a data comparison's table gets details: its error message when NotComparable,
			// or its record counts by state when Different. Every other object gets nothing
			// appended.
			if (obj is DataComparisonObject table)
			{
				if (table.State == ComparisonState.NotComparable)
					return " (" + table.ErrorMessage + ")";
				if (table.State == ComparisonState.Different)
					return string.Format(" ({0} different, {1} only in the source, {2} only in the target)", table.GetRecordsCount(ComparisonState.Different), table.GetRecordsCount(ComparisonState.Source), table.GetRecordsCount(ComparisonState.Target));
			}
			return string.Empty;
		}

		private void WriteReport(IStorageComparison comparison, IStorageSynchronization synchronization)
		{
			// The same report options object the switches filled is used, with the path added.
			ComparisonReportOptionGroup options = reportOptions;
			options.FilePath = reportFile;
			// The schema renderer gets the synchronization when it is a SchemaSynchronization and
			// null otherwise; the data renderer takes the comparison alone.
			IReportRenderer renderer = ComparisonType == ComparisonType.Schema
				? new SchemaComparisonHtmlReportRenderer(options, comparison, synchronization as SchemaSynchronization, null)
				: (IReportRenderer)new DataComparisonHtmlReportRenderer(options, comparison);
			renderer.Render();
			Output.WriteMessage("The report is written to " + renderer.ReportPath + ".");
		}

		/// <summary>
		/// A value with no "=" in it is the path of a scripts folder.
		/// </summary>
		private IMetadataProvider CreateProvider(IIocContainer container, string connectionString)
		{
			// So "Server=h;Database=d" opens a connection, while "scripts/db" is resolved against
			// the current directory as a folder.
			if (connectionString.IndexOf('=') < 0)
			{
				IScriptFolderMetadataProvider folder = container.Resolve<IScriptFolderMetadataProvider>();
				folder.FolderPath = Path.GetFullPath(connectionString);
				return folder;
			}
			IDataConnectionSupport connection = ServiceManager.GetService<IDataConnectionService>().CreateConnection(providerId, connectionString).ConnectionSupport;
			// The side's schema is the connection's Database, so a string without one leaves
			// nothing to compare.
			if (string.IsNullOrEmpty(connection.Database))
				throw new CommandLineException(10, "The connection string names no database: " + connectionString);
			return MetadataProviderFactory.CreateDatabaseProvider(container, connection, connection.Database);
		}

		private IDataConnectionSupport CreateConnection(string connectionString)
		{
			// The password is appended as one more pair, so it comes last in the string.
			if (password != null)
				connectionString += ";Password=" + password;
			return ServiceManager.GetService<IDataConnectionService>().CreateConnection(providerId, connectionString).ConnectionSupport;
		}
	}
}
