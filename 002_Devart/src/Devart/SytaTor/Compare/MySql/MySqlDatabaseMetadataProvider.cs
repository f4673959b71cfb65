using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using Devart.SytaTor.Common.MySql;

namespace Devart.SytaTor.Compare.MySql
{
	/// <summary>
	/// A MySQL or MariaDB database as a comparison side. Objects are listed from information_schema and
	/// their DDL read with SHOW CREATE; the DDL is kept without the schema's own name (so a view of one
	/// database can be made in another) and without a DEFINER clause, and is compared without a
	/// table's next AUTO_INCREMENT value.
	/// </summary>
	public class MySqlDatabaseMetadataProvider : IDatabaseMetadataProvider
	{
		private static readonly Regex Definer = new Regex(@"\s+DEFINER\s*=\s*(`[^`]*`|'[^']*'|[^\s@]+)(@(`[^`]*`|'[^']*'|[^\s]+))?", RegexOptions.IgnoreCase);
		private static readonly Regex AutoIncrement = new Regex(@"\s+AUTO_INCREMENT=\d+", RegexOptions.IgnoreCase);
		private static readonly Regex TriggerHead = new Regex(@"^.*?\bFOR\s+EACH\s+ROW\b", RegexOptions.IgnoreCase | RegexOptions.Singleline);

		public StorageTypes Type
		{
			get { return StorageTypes.Database; }
		}

		public string SchemaName { get; set; }

		public IDataConnectionSupport ConnectionSupport { get; set; }

		public IServerInformation ServerInformation
		{
			get { return ConnectionSupport?.ServerInformation; }
		}

		public bool IsOpen
		{
			get { return ConnectionSupport != null && ConnectionSupport.IsOpen; }
		}

		public void Close()
		{
		}

		public void Open()
		{
			if (ConnectionSupport == null)
				throw new InvalidOperationException("The comparison side has no connection.");
			if (!ConnectionSupport.IsOpen)
				ConnectionSupport.Open();
			if (string.IsNullOrEmpty(SchemaName))
				SchemaName = ConnectionSupport.Database;
		}

		public IList<SchemaObjectDefinition> GetObjects()
		{
			Open();
			List<SchemaObjectDefinition> objects = new List<SchemaObjectDefinition>();
			foreach (string[] row in Select("SELECT TABLE_NAME, TABLE_TYPE FROM information_schema.TABLES WHERE TABLE_SCHEMA = @schema ORDER BY TABLE_NAME", null))
			{
				if (row[1] == "BASE TABLE" || row[1] == "SYSTEM VERSIONED")
					objects.Add(Read("Table", row[0], "SHOW CREATE TABLE ", 1));
				else if (row[1] == "VIEW" || row[1] == "SYSTEM VIEW")
					objects.Add(Read("View", row[0], "SHOW CREATE VIEW ", 1));
			}
			foreach (string[] row in Select("SELECT ROUTINE_NAME, ROUTINE_TYPE FROM information_schema.ROUTINES WHERE ROUTINE_SCHEMA = @schema ORDER BY ROUTINE_NAME", null))
			{
				if (row[1] == "PROCEDURE")
					objects.Add(Read("Procedure", row[0], "SHOW CREATE PROCEDURE ", 2));
				else if (row[1] == "FUNCTION")
					objects.Add(Read("Function", row[0], "SHOW CREATE FUNCTION ", 2));
			}
			foreach (string[] row in Select("SELECT TRIGGER_NAME FROM information_schema.TRIGGERS WHERE TRIGGER_SCHEMA = @schema ORDER BY TRIGGER_NAME", null))
				objects.Add(Read("Trigger", row[0], "SHOW CREATE TRIGGER ", 2));
			foreach (string[] row in Select("SELECT EVENT_NAME FROM information_schema.EVENTS WHERE EVENT_SCHEMA = @schema ORDER BY EVENT_NAME", null))
				objects.Add(Read("Event", row[0], "SHOW CREATE EVENT ", 3));
			return objects;
		}

		public IList<string> GetTableNames()
		{
			Open();
			return Select("SELECT TABLE_NAME FROM information_schema.TABLES WHERE TABLE_SCHEMA = @schema AND TABLE_TYPE = 'BASE TABLE' ORDER BY TABLE_NAME", null).Select(r => r[0]).ToList();
		}

		/// <summary>
		/// The key is the primary key, else the unique key (of columns that take no NULL first) whose
		/// name sorts first.
		/// </summary>
		public TableRecords ReadRecords(string tableName)
		{
			return ReadRecords(tableName, null);
		}

		/// <summary>
		/// The rows the filter (the user's own WHERE text) selects, ordered as ReadRecords orders them.
		/// </summary>
		public TableRecords ReadRecords(string tableName, string filter)
		{
			TableRecords records = ReadStructure(tableName);
			IList<string> keyColumns = records.KeyColumns;
			List<string> columns = records.Columns.ToList();
			MySqlDmlGenerator generator = new MySqlDmlGenerator();
			string query = "SELECT " + string.Join(", ", columns.Select(generator.QuoteIdentifier)) + " FROM " + generator.QuoteIdentifier(SchemaName) + "." + generator.QuoteIdentifier(tableName);
			if (!string.IsNullOrWhiteSpace(filter))
				query += " WHERE (" + filter + "\n)";
			if (keyColumns.Count > 0)
				query += " ORDER BY " + string.Join(", ", keyColumns.Select(generator.QuoteIdentifier));
			QueryHelper.ExecuteReader(ConnectionSupport, query, records.ReadRows);
			return records;
		}

		/// <summary>
		/// The table's columns and keys (the primary key and the unique keys, by name) without its rows; the key is
		/// chosen as ReadRecords does.
		/// </summary>
		public TableRecords ReadStructure(string tableName)
		{
			Open();
			List<string> columns = Select("SELECT COLUMN_NAME FROM information_schema.COLUMNS WHERE TABLE_SCHEMA = @schema AND TABLE_NAME = @table ORDER BY ORDINAL_POSITION", tableName).Select(r => r[0]).ToList();
			List<string[]> keys = Select("SELECT s.INDEX_NAME, s.COLUMN_NAME, c.IS_NULLABLE FROM information_schema.STATISTICS s JOIN information_schema.COLUMNS c ON c.TABLE_SCHEMA = s.TABLE_SCHEMA AND c.TABLE_NAME = s.TABLE_NAME AND c.COLUMN_NAME = s.COLUMN_NAME WHERE s.TABLE_SCHEMA = @schema AND s.TABLE_NAME = @table AND s.NON_UNIQUE = 0 ORDER BY s.INDEX_NAME, s.SEQ_IN_INDEX", tableName);
			string keyName = keys.Select(k => k[0])
				.Distinct()
				.OrderBy(n => n == "PRIMARY" ? 0 : keys.Any(k => k[0] == n && k[2] == "YES") ? 2 : 1)
				.ThenBy(n => n, StringComparer.Ordinal)
				.FirstOrDefault();
			TableRecords records = new TableRecords(tableName, columns, keys.Where(k => k[0] == keyName).Select(k => k[1]).ToList());
			foreach (IGrouping<string, string[]> key in keys.GroupBy(k => k[0]))
				records.Keys[key.Key] = key.Select(k => k[1]).ToList();
			return records;
		}

		public void Execute(IEnumerable<string> statements)
		{
			Open();
			foreach (string statement in statements)
				QueryHelper.ExecuteNonQuery(ConnectionSupport, statement, SchemaName);
		}

		private SchemaObjectDefinition Read(string objectType, string name, string showCreate, int column)
		{
			MySqlDmlGenerator generator = new MySqlDmlGenerator();
			string text = null;
			QueryHelper.ExecuteReader(ConnectionSupport, showCreate + generator.QuoteIdentifier(SchemaName) + "." + generator.QuoteIdentifier(name), reader =>
			{
				if (reader.Read())
					text = Convert.ToString(reader.GetValue(column));
			});
			return CreateDefinition(objectType, name, text, SchemaName);
		}

		/// <summary>
		/// The object's DDL without a DEFINER clause and without the schema's own name, and the
		/// definition it is compared by (a table's without its next AUTO_INCREMENT value).
		/// </summary>
		internal static SchemaObjectDefinition CreateDefinition(string objectType, string name, string text, string schemaName)
		{
			text = Definer.Replace(text ?? string.Empty, string.Empty).Trim();
			string schema = string.IsNullOrEmpty(schemaName) ? null : new MySqlDmlGenerator().QuoteIdentifier(schemaName) + ".";
			// A view read with its schema current names none of it: there `db`.`col` is a column of a table named as the schema.
			if (schema != null && (objectType != "View" || text.Contains(" VIEW " + schema)))
			{
				// Only a leading schema name: in `db`.`db`.`col` the second is a table of the schema's name.
				text = Regex.Replace(text, @"(?<!\.)" + Regex.Escape(schema), string.Empty);
				// A trigger's text is kept as written: its name and table may name the schema unquoted.
				if (objectType == "Trigger")
					text = TriggerHead.Replace(text, m => Regex.Replace(m.Value, @"(?<![\w$.])" + Regex.Escape(schemaName) + @"\s*\.\s*(?=[\w$`])", string.Empty), 1);
			}
			string definition = objectType == "Table" ? AutoIncrement.Replace(text, string.Empty) : text;
			return new SchemaObjectDefinition(objectType, name, text, definition.Trim());
		}

		private List<string[]> Select(string query, string table)
		{
			List<string[]> rows = new List<string[]>();
			if (!ConnectionSupport.IsOpen)
				ConnectionSupport.Open();
			using (IDbCommand command = ConnectionSupport.CreateCommand())
			{
				command.CommandText = query;
				AddParameter(command, "@schema", SchemaName);
				if (table != null)
					AddParameter(command, "@table", table);
				using (IDataReader reader = command.ExecuteReader())
				{
					while (reader.Read())
					{
						string[] row = new string[reader.FieldCount];
						for (int i = 0; i < row.Length; i++)
							row[i] = reader.IsDBNull(i) ? null : Convert.ToString(reader.GetValue(i));
						rows.Add(row);
					}
				}
			}
			return rows;
		}

		private static void AddParameter(IDbCommand command, string name, string value)
		{
			IDbDataParameter parameter = command.CreateParameter();
			parameter.ParameterName = name;
			parameter.Value = value;
			command.Parameters.Add(parameter);
		}
	}
}
