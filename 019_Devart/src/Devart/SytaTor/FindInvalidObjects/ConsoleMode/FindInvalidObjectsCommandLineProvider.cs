/*
 * Runs the find-invalid-objects command from the command line. Each option goes through ReadOption
 * first. BeforeDoWork then settles the database list, and DoWorkInternal checks the connection,
 * drops unknown databases and runs a container-resolved strategy over one
 * FindInvalidObjectProvider. The provider's events add found objects to a result view model and
 * drive console progress and log output. When anything is found, the results are printed as one
 * ASCII table per database, an optional CSV report is written, and exit code 101 is returned.
 * AfterDoWork unsubscribes the handlers and disposes the provider.
 */
using Devart.SytaTor.FindInvalidObjects.Interfaces;
using Devart.SytaTor.FindInvalidObjects.Models;
using Devart.SytaTor.FindInvalidObjects.ViewModel;
using Devart.SytaTor.Utils.ConsoleMode;
using Devart.Shell;
using Devart.Shell.Core.CommandLine;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
namespace Devart.SytaTor.FindInvalidObjects.ConsoleMode
{
	/// <summary>
	/// Provides operation description and accepted arguments and options to CommandLine utility.
	/// Process and check command line arguments and options.
	/// Intended to process console-mode commands.
	/// </summary>
	public abstract partial class FindInvalidObjectsCommandLineProvider : ConnectableCommandLineProvider
	{
		/// <summary>
		/// Key for the AllDatabases option.
		/// </summary>
		public const string AllDatabasesKey = "alldatabases";

		/// <summary>
		/// Key for the short version of the AllDatabases option.
		/// </summary>
		public const string AllDatabasesShortKey = "a";

		/// <summary>
		/// Key for the report location option.
		/// </summary>
		public const string ReportKey = "report";

		/// <summary>
		/// Key for short version of the report location option.
		/// </summary>
		public const string ReportShortKey = "r";

		/// <summary>
		/// Options this validator recognizes are skipped by ReadOption, and it also checks the
		/// whole command line in ValidateCommamdLine.
		/// </summary>
		private readonly CommandLineDevopsValidator _devops = new CommandLineDevopsValidator("DevopsSupport");

		private readonly FindInvalidObjectProvider _findInvalidObjectProvider;

		/// <summary>
		/// Resolved in FindInvalidObjects before the strategy runs, so the event handlers that fire
		/// during the search add to it and count from it.
		/// </summary>
		private IInvalidObjectResultViewModel _invalidObjectResultViewModel;

		/// <summary>
		/// Null means no usable database option was given. ReadOption fills it, BeforeDoWork may
		/// replace it, and CheckForUnknownDatabase filters it.
		/// </summary>
		private string[] _databases;

		/// <summary>
		/// Only ever set to true; null means the option was absent.
		/// </summary>
		private bool? _optionAllDatabases;
		private string _reportFilePath;
		/// <summary>
		/// Keeps the enum's default value when the report path has no extension.
		/// </summary>
		private ExportToReportFormat _reportGenerationFormat;

		/// <summary>
		/// Converter of schema object names.
		/// </summary>
		protected readonly ISchemaObjectNameConverter nameConverter;

		/// <summary>
		/// Gets error message about unknown databases.
		/// </summary>
		protected virtual string UnknownDatabaseMessage => FindInvalidObjectsSR.UnknownDatabase;

		/// <summary>
		/// Initializes a new instance of the <see cref="FindInvalidObjectsCommandLineProvider"/> class.
		/// </summary>
		/// <param name="providerId">The command line provider extension id.</param>
		protected FindInvalidObjectsCommandLineProvider(string providerId)
			: base(providerId, true)
		{
			// Virtual call from the constructor: overrides run before a derived constructor body,
			// so they must not rely on derived fields.
			RegisterShortNames();

			nameConverter = Container.Resolve<ISchemaObjectNameConverter>();
			_findInvalidObjectProvider = new FindInvalidObjectProvider();
			// Each subscription here is removed in AfterDoWork before the provider is disposed.
			_findInvalidObjectProvider.InvalidObjectFound += OnInvalidObjectFound;
			_findInvalidObjectProvider.StageStarted += OnStageStarted;
			_findInvalidObjectProvider.FindCompleted += OnFindCompleted;
			_findInvalidObjectProvider.MessageProgressed += OnMessageProgressed;
			_findInvalidObjectProvider.ErrorHappened += OnErrorHappened;
		}

		/// <summary>
		/// Gets operation description for the help tool.
		/// </summary>
		public override string OperationDescription => ConsoleSR.CommandLineProvider_FindInvalidObjects;

		/// <summary>
		/// Gets a dictionary consisting of names of command-line arguments associated with descriptions.
		/// </summary>
		/// <returns>IDictionary with command-line arguments and descriptions.</returns>
		public override IDictionary<string, string> GetArgumentsDescription()
		{
			return new Dictionary<string, string>
			{
				{
					"findinvalidobjects", FindInvalidObjectsSR.FindInvalidObjectsArgumentCommandLineParameterDescription
				}
			};
		}

		/// <summary>
		/// Gets a dictionary consisting of names of command-line options for the specified argument associated with descriptions.
		/// </summary>
		/// <returns>IDictionary with command-line options and descriptions.</returns>
		public override IDictionary<string, string> GetOptionsDescription(string argument, CommandLineOutputFormatType formatType)
		{
			IDictionary<string, string> optionsDescription = base.GetOptionsDescription(argument, formatType);
			optionsDescription.Add("database", FindInvalidObjectsSR.FindInvalidObjectsOptionDatabaseDescription);
			optionsDescription.Add("alldatabases", FindInvalidObjectsSR.FindInvalidObjectsOptionAllDatabasesDescription);
			optionsDescription.Add("report", FindInvalidObjectsSR.FindInvalidObjectsOptionReportDescription);

			return optionsDescription;
		}

		/// <summary>
		/// Returns list of defined exit codes.
		/// </summary>
		/// <returns>List of exit codes.</returns>
		public override List<ExitCodeInfo> GetExitCodes()
		{
			return new List<ExitCodeInfo>
			{
				new ExitCodeInfo(0, ShellSR.ErrorCodesSuccess),
				new ExitCodeInfo(2, ShellSR.ErrorCodesCtrlBreak),
				new ExitCodeInfo(10, ShellSR.ErrorCodesUsageError),
				new ExitCodeInfo(11, ShellSR.ErrorCodesIllegalArgumentDuplication),
				new ExitCodeInfo(20, ShellSR.ErrorCodesTrialExpired),
				new ExitCodeInfo(40, ConsoleSR.ErrorCodesServerConnectionFail),
				new ExitCodeInfo(FindInvalidObjectsExitCodes.InvalidObjectsFound, FindInvalidObjectsSR.ErrorCodesInvalidObjectsFound),
				new ExitCodeInfo(FindInvalidObjectsExitCodes.DatabaseNotSpecified, FindInvalidObjectsSR.ErrorCodesDatabaseNotSpecified),
			};
		}

		/// <summary>
		/// Read command-line option with specified name.
		/// </summary>
		/// <param name="argument">Command-line argument.</param>
		/// <param name="option">Command-line option.</param>
		public override void ReadOption(string argument, ICommandLineOption option)
		{
			// The keys are lowercase constants, so lowering the name makes option matching
			// case-insensitive.
			string lowerOptionName = option.Name.ToLowerInvariant();

			// Devops options are consumed here and never reach validation or the base class.
			if (_devops.IsDevopsOption(option))
			{
				return;
			}

			ValidateOption(argument, lowerOptionName);

			switch (lowerOptionName)
			{
				case AllDatabasesKey:
				case AllDatabasesShortKey:
					_optionAllDatabases = true;
					break;

				case "database":
				case "db":
					// For example "db1, db2" gives ["db1", "db2"]. An empty value gives null,
					// which BeforeDoWork treats as no database given.
					_databases = string.IsNullOrEmpty(option.Value) ? null : option.Value.Split(',').Select(o => o.Trim()).ToArray();
					break;

				case ReportKey:
				case ReportShortKey:
					_reportFilePath = option.Value;
					// "out.CSV" gives ".CSV", then "CSV", which maps to Csv. "out.txt" throws a
					// usage error while options are still being read.
					var ext = Path.GetExtension(_reportFilePath);
					if (!string.IsNullOrEmpty(ext))
					{
						_reportGenerationFormat = GetFormatForExtension(ext.TrimStart('.'));
					}
					break;

				default:
					base.ReadOption(argument, option);
					break;
			}
		}

		/// <inheritdoc />
		public override void ValidateCommamdLine(ICommandLine cmd)
		{
			_devops.Validate(cmd);

			base.ValidateCommamdLine(cmd);
		}

		/// <summary>
		/// Action that should happen before main routine.
		/// </summary>
		/// <param name="commandLine">Command-line.</param>
		protected override void BeforeDoWork(ICommandLine commandLine)
		{
			base.BeforeDoWork(commandLine);

			// All-databases takes precedence: any list from the database option is replaced by
			// every database the server reports.
			if (_optionAllDatabases == true)
			{
				var connectionProvider = Container.Resolve<IFindInvalidObjectConnectionProvider>();

				_databases = connectionProvider.GetDatabases(ConnectionSupport).ToArray();
			}
			else if (_databases == null)
			{
				var currentDatabase = ConnectionSupport.Database;
				var serverInformation = Container.Resolve<IServerInformation>();

				// With no explicit list, the connection's current database is used. It must be set
				// and must not be a system database, or the run exits with code 108.
				if (string.IsNullOrEmpty(currentDatabase) ||
					(bool)serverInformation.GetProperty("IsSystemDatabase", currentDatabase))
				{
					throw new CommandLineException(FindInvalidObjectsExitCodes.DatabaseNotSpecified, FindInvalidObjectsSR.ErrorCodesDatabaseNotSpecified);
				}

				_databases = new[] { currentDatabase };
			}
		}

		protected override int DoWorkInternal(ICommandLine commandLine)
		{
			// Unknown names are reported and removed before the search, so the strategy only sees
			// existing databases.
			CheckConnection();

			CheckForUnknownDatabase();

			using (var writer = new TextCache())
			{
				FindInvalidObjects(writer);

				// The table and the report are produced only when something was found. An empty
				// result returns 0 and writes no report file.
				if (_invalidObjectResultViewModel.Items.Count > 0)
				{
					PrintFindInfo();

					GenerateReport();

					return FindInvalidObjectsExitCodes.InvalidObjectsFound;
				}

				return 0;
			}
		}

		protected override void AfterDoWork(ICommandLine commandLine)
		{
			_findInvalidObjectProvider.InvalidObjectFound -= OnInvalidObjectFound;
			_findInvalidObjectProvider.StageStarted -= OnStageStarted;
			_findInvalidObjectProvider.FindCompleted -= OnFindCompleted;
			_findInvalidObjectProvider.MessageProgressed -= OnMessageProgressed;
			_findInvalidObjectProvider.ErrorHappened -= OnErrorHappened;
			_findInvalidObjectProvider.Dispose();

			base.AfterDoWork(commandLine);
		}

		protected virtual void RegisterShortNames()
		{
			RegShortOptionName(AllDatabasesShortKey, AllDatabasesKey);
			RegShortOptionName(ReportShortKey, ReportKey);
		}

		/// <summary>
		/// Hook for the name shown in the console table. The default is the item's Name.
		/// </summary>
		protected virtual string GetObjectName(ResultViewModelItem vm)
		{
			return vm.Name;
		}

		private void FindInvalidObjects(TextCache cache)
		{
			var connectionProvider = Container.Resolve<IFindInvalidObjectConnectionProvider>();

			_invalidObjectResultViewModel = Container.Resolve<IInvalidObjectResultViewModel>();
			var parameters = new FindInvalidObjectParameters(_databases, connectionProvider.GetObjectTypes().ToArray(), ConnectionSupport);
			var strategy = Container.Resolve<IFindInvalidObjectStrategy>();

			strategy.Find(Container, _findInvalidObjectProvider, parameters, cache);
		}

		private void GenerateReport()
		{
			// A report is optional; without a path nothing is written.
			if (string.IsNullOrEmpty(_reportFilePath))
			{
				return;
			}

			switch (_reportGenerationFormat)
			{
				case ExportToReportFormat.Csv:
					// Waits for the export task, so the CSV file is complete before the exit code
					// is returned.
					_invalidObjectResultViewModel.ExportDataToCsv(Container, _reportFilePath).Wait();
					break;

				default:
					throw new CommandLineUsageException(FindInvalidObjectsSR.UnsupportedReportFormat);
			}
		}

		private void OnInvalidObjectFound(object sender, EventArgs<InvalidObjectModel> e)
		{
			_invalidObjectResultViewModel.AddResult(e.Value);
		}

		private void OnErrorHappened(Exception exception)
		{
			// With Abort, the first error ends the run with exit code 1; otherwise it is printed
			// and the search continues.
			if (errorAction == ErrorAction.Abort)
			{
				throw new CommandLineException(1, exception.Message, exception);
			}
			else
			{
				WriteCategoryLine(ErrorCategory.Error, exception.Message);
			}
		}

		private void OnMessageProgressed(string text)
		{
			// The progress key includes the current database, so each database gets its own
			// progress line.
			WriteProgressMessage(text, "FindInvalidObjectsMessagesProgress" + _findInvalidObjectProvider.GetCurrentDatabase());
			WriteLogMessage(text);
		}

		private void OnFindCompleted()
		{
			var currentDatabase = _findInvalidObjectProvider.GetCurrentDatabase();
			// Counts only the items of the database that just finished, using the server's case
			// rule. For example "Sales" and "sales" match when names are case-insensitive.
			var invalidDatabasesCount = _invalidObjectResultViewModel.Items.Cast<ResultViewModelItem>().Count(c =>
				string.Compare(c.Database, currentDatabase, !ConnectionSupport.ServerInformation.IsDatabaseNameCaseSensitive) == 0);
			string msg = string.Format(FindInvalidObjectsSR.FindInvalidObjectsMessageFinished, currentDatabase, invalidDatabasesCount);

			StopProgressAnimation(msg);
			WriteLogMessage(msg);
			// Clears this database's progress line, using the same key as OnMessageProgressed.
			WriteProgressMessage(string.Empty, "FindInvalidObjectsMessagesProgress" + _findInvalidObjectProvider.GetCurrentDatabase());
		}

		private void OnStageStarted(string text)
		{
			var msg = string.Format(FindInvalidObjectsSR.FindInvalidObjectsMessageStarted, text);

			StartProgressAnimation(msg);
			WriteLogMessage(msg);
		}

		private void PrintFindInfo()
		{
			// The headers are renamed to the database name, one space and two spaces. This way the
			// table shows only the database name as a title, and the three column names stay
			// distinct, as DataTable requires.
			var cellFill = "  ";

			foreach (var group in _invalidObjectResultViewModel.Items.Cast<ResultViewModelItem>().GroupBy(l => l.Database))
			{
				var objectsTable = new System.Data.DataTable();
				var columns = new List<ASCIIColumn>
				{
					new ASCIIColumn(group.Key),
					new ASCIIColumn(" ") { TextWrap = ASCIIColumnTextWrap.WordWrap },
					new ASCIIColumn(cellFill){ TextWrap = ASCIIColumnTextWrap.WordWrap },
				};

				objectsTable.Columns.Add(new DataColumn("ObjectType", typeof(string)));
				objectsTable.Columns.Add(new DataColumn("ObjectName", typeof(string)));
				objectsTable.Columns.Add(new DataColumn("Value", typeof(string)));
				foreach (var vm in group)
				{
					var row = objectsTable.NewRow();

					row["ObjectType"] = vm.Type;
					row["ObjectName"] = GetObjectName(vm);
					row["Value"] = vm.InvalidReason;
					objectsTable.Rows.Add(row);
				}

				objectsTable.Columns["ObjectType"].ColumnName = group.Key;
				objectsTable.Columns["ObjectName"].ColumnName = " ";
				objectsTable.Columns["Value"].ColumnName = cellFill;

				var dt = new ASCIITable(objectsTable) { Columns = columns };

				// GetConsoleWindow returns zero when the process has no console window; the table
				// then keeps its own width instead of reading Console.WindowWidth.
				if (Common.UnsafeNativeMethods.GetConsoleWindow() != IntPtr.Zero)
				{
					dt.Width = Console.WindowWidth;
				}

				dt.Draw();
			}
		}

		private ExportToReportFormat GetFormatForExtension(string extension)
		{
			if (!string.Equals("Csv", extension, StringComparison.OrdinalIgnoreCase))
			{
				throw new CommandLineUsageException(FindInvalidObjectsSR.UnsupportedReportFormat);
			}

			return ExportToReportFormat.Csv;
		}

		private void CheckForUnknownDatabase()
		{
			// For example, with a case-insensitive server, a request for "SALES" matches a server
			// database "Sales", so it is not reported.
			var databases = Container.Resolve<IFindInvalidObjectConnectionProvider>().GetDatabases(ConnectionSupport);
			var comparer = ConnectionSupport.ServerInformation.IsDatabaseNameCaseSensitive ? StringComparer.Ordinal : StringComparer.OrdinalIgnoreCase;
			var unknownDatabases = _databases.Except(databases, comparer);

			foreach (var db in unknownDatabases)
			{
				var msg = string.Format(UnknownDatabaseMessage, db);
				// When warnings abort, the first unknown name ends the run with exit code 105.
				if (AbortOnWarnings())
				{
					throw new CommandLineException(105, msg);
				}

				WriteCategoryLine(ErrorCategory.Warning, msg);
			}

			// Except also drops duplicate names, so "db1,db1" is searched once. The unknown names
			// compared here are elements of _databases itself, so the default comparer removes
			// them exactly.
			_databases = _databases.Except(unknownDatabases).ToArray();
		}
	}
}
