using System;
using System.Collections.Generic;
using System.Linq;
using Devart.Shell;
using Devart.Shell.Core.CommandLine;
using Devart.SytaTor.DataGeneration.Generators;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.MySql;
using Devart.SytaTor.DataGeneration.Options;
using Devart.SytaTor.DataGeneration.Serialization;
using Devart.SytaTor.Utils.ConsoleMode;

namespace Devart.SytaTor.DataGeneration
{
	/// <summary>
	/// Fills each checked table of a project with its row count on a connection (the /generatedata run and the
	/// document's population): every table is read and its generators made before any row is written. A fault ends
	/// the run with a CommandLineException.
	/// </summary>
	internal class DgPopulation
	{
		private readonly DgDocument document;
		private readonly IDataConnectionSupport connectionSupport;
		private readonly MySqlDataGeneratorRegistrator registrator = new MySqlDataGeneratorRegistrator();
		private readonly MySqlDgDataWriter writer;
		private readonly Dictionary<string, Dictionary<string, string[]>> references = new Dictionary<string, Dictionary<string, string[]>>(StringComparer.OrdinalIgnoreCase);

		public DgPopulation(DgDocument document, IDataConnectionSupport connectionSupport)
		{
			this.document = document;
			this.connectionSupport = connectionSupport;
			writer = new MySqlDgDataWriter(connectionSupport);
			IIocContainer container = ServiceManager.GetContainer();
			if (!container.IsRegistered<IDgColumnTypeHelper>())
				container.RegisterInstance<IDgColumnTypeHelper>(new MySqlDgColumnTypeHelper());
		}

		/// <summary>
		/// The project's database, else the connection's.
		/// </summary>
		public string Database
		{
			get { return string.IsNullOrEmpty(document.Database) ? connectionSupport.Database : document.Database; }
		}

		/// <summary>
		/// The table's columns in the database (none when it lacks the table), each with the generator that fills it (null
		/// for a column left to the server or that no generator can fill).
		/// </summary>
		public List<Tuple<DgColumn, object>> Columns(DgDocumentTable table)
		{
			return writer.ReadColumns(Database, table.Name).Select(column =>
			{
				try
				{
					return Tuple.Create(column, CreateGenerator(table, column));
				}
				catch (CommandLineException)
				{
					return Tuple.Create(column, (object)null);
				}
			}).ToList();
		}

		/// <summary>
		/// Populates the checked tables; output gets a line for each table filled.
		/// </summary>
		public void Run(Action<string> output)
		{
			string database = Database;
			if (string.IsNullOrEmpty(database))
				throw new CommandLineException(CommandLineExitCodes.UsageError, "Neither the project nor the connection names a database.");
			var work = new List<Tuple<DgDocumentTable, List<DgColumn>, List<object>>>();
			foreach (DgDocumentTable table in ReferencedFirst(document.Tables.Where(t => t.Checked).ToList(), database))
			{
				List<DgColumn> columns = writer.ReadColumns(database, table.Name);
				if (columns.Count == 0)
					throw new CommandLineException(CommandLineExitCodes.Error, string.Format("The table '{0}.{1}' does not exist.", database, table.Name));
				List<DgColumn> filled = new List<DgColumn>();
				List<object> generators = new List<object>();
				foreach (DgColumn column in columns)
				{
					object generator = CreateGenerator(table, column);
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
				output(string.Format("Table {0}.{1}: {2} rows inserted.", database, item.Item1.Name, rows));
			}
		}

		/// <summary>
		/// The table's foreign-key columns with the schema, table and column each references.
		/// </summary>
		private Dictionary<string, string[]> References(string table)
		{
			Dictionary<string, string[]> tableReferences;
			if (!references.TryGetValue(table, out tableReferences))
				references.Add(table, tableReferences = writer.ReadReferences(Database, table));
			return tableReferences;
		}

		/// <summary>
		/// The tables in the order they are filled: a table after the other tables of the run that it references.
		/// </summary>
		private IEnumerable<DgDocumentTable> ReferencedFirst(List<DgDocumentTable> left, string database)
		{
			while (left.Count > 0)
			{
				DgDocumentTable next = left.FirstOrDefault(table => !References(table.Name).Values.Any(reference => string.Equals(reference[0], database, StringComparison.OrdinalIgnoreCase)
					&& !string.Equals(reference[1], table.Name, StringComparison.OrdinalIgnoreCase)
					&& left.Any(other => string.Equals(other.Name, reference[1], StringComparison.OrdinalIgnoreCase)))) ?? left[0];
				left.Remove(next);
				yield return next;
			}
		}

		/// <summary>
		/// The column's generator; null for a column that is left to the server (unchecked, computed,
		/// auto-increment, nullable with no generator for its type, or a nullable reference to its own table). A foreign-key column the project gives no generator
		/// takes the values of the column it references (the table-values generator).
		/// </summary>
		private object CreateGenerator(DgDocumentTable table, DgColumn column)
		{
			DgDocumentColumn projectColumn = table.Columns.FirstOrDefault(c => string.Equals(c.Name, column.Name, StringComparison.OrdinalIgnoreCase));
			if (column.IsComputed || (projectColumn != null && !projectColumn.Checked) || (projectColumn == null && column.IsAutoIncrement))
				return null;
			Type generatorType;
			Guid id;
			string[] reference = null;
			if (projectColumn != null && Guid.TryParse(projectColumn.Generator, out id))
			{
				generatorType = registrator.FindGenerator(id);
				if (generatorType == null)
					throw new CommandLineException(CommandLineExitCodes.Error, string.Format("The generator {0} of column '{1}.{2}' is unknown.", projectColumn.Generator, table.Name, column.Name));
			}
			else
			{
				if (projectColumn?.Options == null)
					References(table.Name).TryGetValue(column.Name, out reference);
				// A nullable column referring to its own table is left NULL: that table has no rows to take until it is filled.
				if (reference != null && column.IsNullable && string.Equals(reference[0], Database, StringComparison.OrdinalIgnoreCase)
					&& string.Equals(reference[1], table.Name, StringComparison.OrdinalIgnoreCase))
					return null;
				generatorType = registrator.FindGenerator(table.Name, column, reference != null ? typeof(TableValuesGenerator) : null);
			}
			if (generatorType == null)
			{
				if (column.IsNullable)
					return null;
				throw new CommandLineException(CommandLineExitCodes.Error, string.Format("No generator makes values of type {0} for column '{1}.{2}'.", column.DataType.Name, table.Name, column.Name));
			}
			IGeneratorOptions options = registrator.CreateOptions(generatorType, column, document.Settings, projectColumn?.Options);
			// Generators that read their values from the server read them on the run's connection.
			if (options is QueryValuesGeneratorOptions queryOptions)
				queryOptions.ConnectionSupport = connectionSupport;
			else if (options is DatabaseTableValuesGeneratorOptions tableOptions)
			{
				tableOptions.ConnectionSupport = connectionSupport;
				if (reference != null)
				{
					tableOptions.DatabaseName = reference[0];
					tableOptions.TableName = reference[1];
					tableOptions.ColumnName = reference[2];
				}
				if (string.IsNullOrEmpty(tableOptions.DatabaseName))
					tableOptions.DatabaseName = Database;
			}
			return registrator.CreateGenerator(generatorType, options);
		}
	}
}
