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
			if (string.IsNullOrEmpty(projectFile))
				return ProjectFileKey;
			IIocContainer container = ServiceManager.GetContainer();
			if (!container.IsRegistered<IDgDocumentConverter>())
				container.RegisterInstance<IDgDocumentConverter>(new MySqlDgDocumentConverter(container));
			document = LoadProject();
			ProjectConnectionString = document.Connection;
			return base.CheckForRequiredOptions(argument);
		}

		protected override int DoWorkInternal(ICommandLine commandLine)
		{
			CheckConnection();
			IDataConnectionSupport connectionSupport = ConnectionSupport;
			try
			{
				string database = string.IsNullOrEmpty(document.Database) ? connectionSupport.Database : document.Database;
				if (string.IsNullOrEmpty(database))
					throw new CommandLineException(CommandLineExitCodes.UsageError, "Neither the project nor the connection names a database.");
				IIocContainer container = ServiceManager.GetContainer();
				if (!container.IsRegistered<IDgColumnTypeHelper>())
					container.RegisterInstance<IDgColumnTypeHelper>(new MySqlDgColumnTypeHelper());
				MySqlDataGeneratorRegistrator registrator = new MySqlDataGeneratorRegistrator();
				MySqlDgDataWriter writer = new MySqlDgDataWriter(connectionSupport);
				var work = new List<Tuple<DgDocumentTable, List<DgColumn>, List<object>>>();
				foreach (DgDocumentTable table in document.Tables.Where(t => t.Checked))
				{
					List<DgColumn> columns = writer.ReadColumns(database, table.Name);
					if (columns.Count == 0)
						throw new CommandLineException(CommandLineExitCodes.Error, string.Format("The table '{0}.{1}' does not exist.", database, table.Name));
					List<DgColumn> filled = new List<DgColumn>();
					List<object> generators = new List<object>();
					foreach (DgColumn column in columns)
					{
						object generator = CreateGenerator(registrator, document, table, column);
						if (generator == null)
							continue;
						filled.Add(column);
						generators.Add(generator);
					}
					work.Add(Tuple.Create(table, filled, generators));
				}
				foreach (var item in work)
				{
					int rows = writer.Insert(database, item.Item1.Name, item.Item2, item.Item3, item.Item1.RowCount);
					Output.WriteMessage(string.Format("Table {0}.{1}: {2} rows inserted.", database, item.Item1.Name, rows));
				}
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

		/// <summary>
		/// The column's generator; null for a column that is left to the server (unchecked, computed,
		/// auto-increment, or nullable with no generator for its type).
		/// </summary>
		private object CreateGenerator(MySqlDataGeneratorRegistrator registrator, DgDocument document, DgDocumentTable table, DgColumn column)
		{
			DgDocumentColumn projectColumn = table.Columns.FirstOrDefault(c => string.Equals(c.Name, column.Name, StringComparison.OrdinalIgnoreCase));
			if (column.IsComputed || (projectColumn != null && !projectColumn.Checked) || (projectColumn == null && column.IsAutoIncrement))
				return null;
			Type generatorType;
			Guid id;
			if (projectColumn != null && Guid.TryParse(projectColumn.Generator, out id))
			{
				generatorType = registrator.FindGenerator(id);
				if (generatorType == null)
					throw new CommandLineException(CommandLineExitCodes.Error, string.Format("The generator {0} of column '{1}.{2}' is unknown.", projectColumn.Generator, table.Name, column.Name));
			}
			else
				generatorType = registrator.FindGenerator(table.Name, column);
			if (generatorType == null)
			{
				if (column.IsNullable)
					return null;
				throw new CommandLineException(CommandLineExitCodes.Error, string.Format("No generator makes values of type {0} for column '{1}.{2}'.", column.DataType.Name, table.Name, column.Name));
			}
			IGeneratorOptions options = registrator.CreateOptions(generatorType, column, document.Settings, projectColumn?.Options);
			// Generators that read their values from the server read them on the run's connection.
			if (options is QueryValuesGeneratorOptions queryOptions)
				queryOptions.ConnectionSupport = ConnectionSupport;
			else if (options is DatabaseTableValuesGeneratorOptions tableOptions)
			{
				tableOptions.ConnectionSupport = ConnectionSupport;
				if (string.IsNullOrEmpty(tableOptions.DatabaseName))
					tableOptions.DatabaseName = string.IsNullOrEmpty(document.Database) ? ConnectionSupport.Database : document.Database;
			}
			return registrator.CreateGenerator(generatorType, options);
		}

		private DgDocument LoadProject()
		{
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
			if (string.IsNullOrEmpty(option.Value))
				throw new CommandLineException(CommandLineExitCodes.UsageError, string.Format("The option /{0} needs a value.", option.Name));
			return option.Value;
		}
	}
}
