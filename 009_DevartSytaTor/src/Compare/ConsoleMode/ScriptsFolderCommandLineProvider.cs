/*
 * Writes a database out as a scripts folder. It compares the database with the folder and runs the
 * schema synchronization with the folder as its target. The connection comes from the base
 * provider and is checked before anything else; the schema is /database, or else the connection's
 * Database. With /includedata, WriteData then reads each table's rows through the database
 * provider and writes them as INSERT scripts under the folder's Data subfolder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Devart.Shell;
using Devart.Shell.Core.CommandLine;
using Devart.SytaTor.Utils.ConsoleMode;

namespace Devart.SytaTor.Compare.ConsoleMode
{
	/// <summary>
	/// The /scriptsfolder verb: writes a database's objects to a scripts folder (/path), one file an
	/// object, taking out of the folder the objects the database no longer has. /clearfolder empties
	/// the folder's scripts first; /includedata also writes each table's rows as INSERT statements to
	/// Data\&lt;table&gt;.sql.
	/// </summary>
	public abstract class ScriptsFolderCommandLineProvider : ConnectableCommandLineProvider
	{
		private string database;
		private string path;
		private bool includeData;
		private bool clearFolder;

		protected ScriptsFolderCommandLineProvider(string providerId)
			: base(providerId, true)
		{
		}

		public override string OperationDescription
		{
			get { return "Writes a database's objects to a scripts folder."; }
		}

		public override IDictionary<string, string> GetArgumentsDescription()
		{
			return new Dictionary<string, string> { { "scriptsfolder", OperationDescription } };
		}

		public override IDictionary<string, string> GetOptionsDescription(string argument, CommandLineOutputFormatType formatType)
		{
			IDictionary<string, string> options = base.GetOptionsDescription(argument, formatType);
			options.Add("database", "The database written; the connection's when not given.");
			options.Add("path", "The scripts folder.");
			options.Add("includedata", "Also writes the tables' rows.");
			options.Add("clearfolder", "Deletes the folder's scripts first.");
			return options;
		}

		public override void ReadOption(string argument, ICommandLineOption option)
		{
			switch (GetFullOptionName(option.Name))
			{
				case "database":
					database = option.Value;
					break;
				case "path":
					path = option.Value;
					break;
				case "includedata":
					// ConvertToBool gives null for a value it cannot read, and that null becomes a
					// usage error.
					includeData = ConvertToBool(option.Value) ?? throw new CommandLineUsageException("The value of /includedata is not a yes or a no: " + option.Value);
					break;
				case "clearfolder":
					clearFolder = ConvertToBool(option.Value) ?? throw new CommandLineUsageException("The value of /clearfolder is not a yes or a no: " + option.Value);
					break;
				default:
					base.ReadOption(argument, option);
					break;
			}
		}

		protected override string CheckForRequiredOptions(string argument)
		{
			// The base provider's missing option is reported before /path.
			return base.CheckForRequiredOptions(argument) ?? (string.IsNullOrEmpty(path) ? "path" : null);
		}

		protected override int DoWorkInternal(ICommandLine commandLine)
		{
			CheckConnection();
			string schema = string.IsNullOrEmpty(database) ? ConnectionSupport.Database : database;
			if (string.IsNullOrEmpty(schema))
				throw new CommandLineUsageException("No database is named: give /database or a connection with its Database.");
			string folderPath = Path.GetFullPath(path);
			IIocContainer container = ServiceManager.GetContainer(ProviderId).Resolve<IComparisonService>().Container;
			IDatabaseMetadataProvider source = MetadataProviderFactory.CreateDatabaseProvider(container, ConnectionSupport, schema);
			IScriptFolderMetadataProvider folder = container.Resolve<IScriptFolderMetadataProvider>();
			folder.FolderPath = folderPath;
			folder.SchemaName = schema;
			folder.SetServerInformation(ConnectionSupport.ServerInformation);
			// Clearing removes every .sql file anywhere below the folder, Data included, before
			// the comparison runs, so the comparison sees a folder without scripts; files of other
			// kinds stay.
			if (clearFolder && Directory.Exists(folderPath))
			{
				foreach (string file in Directory.GetFiles(folderPath, "*.sql", SearchOption.AllDirectories))
					File.Delete(file);
			}

			ISchemaComparison comparison = container.Resolve<ISchemaComparison>();
			comparison.SourceProvider = source;
			comparison.TargetProvider = folder;
			comparison.Start();
			ISchemaSynchronization synchronization = container.Resolve<ISchemaSynchronization>();
			synchronization.Initialize(comparison);
			// The target side is the folder, so executing the script here writes and deletes the
			// folder's files.
			synchronization.Options.SetValue("SynchronizeType", SynchronizeType.ExecuteAgainstServer);
			synchronization.Synchronize();
			// The first figure counts the objects that are not only in the folder; the second
			// counts those the synchronization was set to include.
			int changed = comparison.Result.ComparisonObjects.Count(o => o.IncludeInScript);
			WriteCategoryLine(ErrorCategory.Message, string.Format("{0} objects in the folder, {1} of them written or deleted: {2}", comparison.Result.ComparisonObjects.Count(o => o.State != ComparisonState.Target), changed, folderPath));

			if (includeData)
				WriteData(container.Resolve<IDmlGenerator>(), source, Path.Combine(folderPath, "Data"), message => WriteCategoryLine(ErrorCategory.Message, message));
			return CommandLineExitCodes.Success;
		}

		/// <summary>
		/// Writes each table's rows as INSERT statements to &lt;table&gt;.sql in dataPath (the export dialog's Include table
		/// data too), telling each file written.
		/// </summary>
		internal static void WriteData(IDmlGenerator generator, IDatabaseMetadataProvider source, string dataPath, Action<string> written)
		{
			foreach (string table in source.GetTableNames())
			{
				TableRecords records = source.ReadRecords(table);
				// Characters the file system refuses in a name become '_', so a table named x/y is
				// written to x_y.sql.
				string file = Path.Combine(dataPath, string.Concat(table.Select(c => Path.GetInvalidFileNameChars().Contains(c) ? '_' : c)) + ".sql");
				// A table with no rows gets no file, and a file already there under its name is
				// deleted.
				if (records.Rows.Count == 0)
				{
					if (File.Exists(file))
						File.Delete(file);
					continue;
				}
				// The Data folder is created only once some table has rows, just before that
				// table's file is written.
				Directory.CreateDirectory(dataPath);
				// The generator formats all the statements as one script, which is written as
				// UTF-8 without a byte order mark and replaces any existing file.
				File.WriteAllText(file, generator.FormatScript(records.Rows.Select(row => generator.GetInsertStatement(table, records.Columns, row))), new UTF8Encoding(false));
				written(string.Format("{0} rows of {1} written.", records.Rows.Count, table));
			}
		}
	}
}
