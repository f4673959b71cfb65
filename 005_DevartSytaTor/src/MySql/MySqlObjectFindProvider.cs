/*
 * Searches MySQL databases for schema objects by name, inside object source text, or inside table
 * and view data, branching in SearchOperation on the operation's search mode. Name searches build
 * one metadata query per owner database, or per table for columns and indexes, and pass it to
 * ObjectsFind. ObjectsFind tells the queries apart by comparing the raw SQL template with the
 * known templates, so callers must pass the exact unformatted text. Source searches gather
 * matching names in FindSource and hand them to FullTextSearch. Data searches list tables and
 * views through GetAllTablesViews and call LookForData on each; most loops stop early once
 * operation.CancelRequested is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Devart.SytaTor;
using Devart.SytaTor.DbObjects;
using Devart.SytaTor.DbObjects.MySql;
using Devart.SytaTor.Utils;
using Devart.Shell;
using Devart.Shell.Common.AsyncOperation;

namespace Devart.SytaTor.MySql
{
	/// <summary>
	/// MySQL search provider; operation, FindTypes, OwnerObjects, the search patterns and AddResult
	/// are inherited, since this class declares none of them.
	/// </summary>
	class MySqlObjectFindProvider : DbObjectFindProvider
	{
		/// <summary>
		/// Offered in every search mode.
		/// </summary>
		private string[] typesGeneral = new string[] { "Table", "View" };
		/// <summary>
		/// Offered only in Programmability mode; these are found by querying each table in turn.
		/// </summary>
		private string[] typesName = new string[] { "Column", "Index", "Constraint" };
		/// <summary>
		/// Offered in Programmability and Source modes.
		/// </summary>
		private string[] typesSource = new string[] { "Function", "Procedure", "Trigger", "Event" };

		public MySqlObjectFindProvider(IIocContainer container)
		{
			// Template for data queries; {0} and {1} are filled elsewhere, and LIMIT 500 caps each
			// query at 500 rows.
			selectClausePattern = "SELECT * FROM {0} {1} LIMIT 500";
			// Quotes and validates every database and table name placed into the generated SQL.
			nameConverter = container.Resolve<ISchemaObjectNameConverter>();
		}

		/// <summary>
		/// Example: Programmability on a server reporting Udf gives Table, View, Function,
		/// Procedure, Trigger, Event, Column, Index, Constraint, Udf; Source gives the first six;
		/// any other mode gives only Table and View.
		/// </summary>
		public override List<string> GetSearchObjectTypes(ObjectSearchMode mode)
		{
			List<string> searchObjectTypes = new List<string>();
			searchObjectTypes.AddRange(typesGeneral);
			if (mode == ObjectSearchMode.Programmability || mode == ObjectSearchMode.Source)
			{
				searchObjectTypes.AddRange(typesSource);
			}
			if (mode == ObjectSearchMode.Programmability)
			{
				searchObjectTypes.AddRange(typesName);
				// Udf is added only when a connection is set and its server reports the property.
				if (ConnectionSupport != null && ConnectionSupport.ServerInformation.IsPropertySupported("Udf"))
					searchObjectTypes.Add("Udf");
			}
			return searchObjectTypes;
		}

		/// <summary>
		/// Runs two separate listings, tables then views, both reading the rows eagerly and
		/// honouring asyncCallback cancellation; the result is always true.
		/// </summary>
		public override bool GetObjectsForDataSearch(string owner, IAsyncOperation asyncCallback, out IEnumerable<string> tables, out IEnumerable<string> views)
		{
			tables = GetAllTablesViews(owner, true, false, asyncCallback).Select(t => t.Value);
			views = GetAllTablesViews(owner, false, true, asyncCallback).Select(t => t.Value);
			return true;
		}

		public override string[] GetAvailableDatabases()
		{
			// The connection is opened first so the database list can be read.
			ConnectionSupport.Open();
			return ConnectionSupport.GetDatabaseNames(false);
		}


		/// <summary>
		/// Every type falls into the single "General" group.
		/// </summary>
		public override string GetTypeGroupName(string typeName)
		{
			return "General";
		}

		protected override string GetSchemaTableQuery(string tableName)
		{
			// LIMIT 0 returns the result's column layout with no rows; e.g. "db.t" gives "SELECT *
			// FROM db.t LIMIT 0".
			return String.Format(CultureInfo.InvariantCulture, @"SELECT * FROM {0} LIMIT {1}", tableName, 0);
		}

		protected override void SearchOperation()
		{
			// The base search runs before the MySQL-specific passes.
			base.SearchOperation();

			if (operation.SearchMode != ObjectSearchMode.Data)
			{
				// Per-table pass: it lists every table and view of each owner, but it issues
				// column and index queries only in Programmability mode.
				if (FindTypes.Contains("Column") || FindTypes.Contains("Index") || FindTypes.Contains("Constraint"))
				{
					foreach (string ownerDb in OwnerObjects)
					{
						if (operation.CancelRequested)
							return;

						foreach (KeyValuePair<string, string> tableName in GetAllTablesViews(ownerDb, true, true))
						{
							if (operation.CancelRequested)
								return;

							string database = nameConverter.Validate(tableName.Key, ValidateOptions.Input | ValidateOptions.Quote | ValidateOptions.NormalizeQuote);
							// Builds the quoted "db.table" string that fills {0} in SHOW INDEX and
							// in the column query when it is not run through information_schema.
							string tableNameSt = String.Format("{0}.{1}", database, nameConverter.Validate(tableName.Value, ValidateOptions.Input | ValidateOptions.Quote | ValidateOptions.NormalizeQuote));
							if (FindTypes.Contains("Column") && operation.SearchMode == ObjectSearchMode.Programmability)
							{
								// ObjectsFind recognises this exact column SQL by string equality
								// and then reads column names from it.
								ObjectsFind(tableName, tableNameSt, MySqlMetaDataSql.GetColumnsSqlText(MetaDataQueryType.Both, this.ConnectionSupport.ServerInformation, false, false));
							}
							if (operation.CancelRequested)
								return;

							if (FindTypes.Contains("Index") || FindTypes.Contains("Constraint"))
							{
								if (operation.SearchMode == ObjectSearchMode.Programmability)
								{
									// SHOW INDEX lists both ordinary keys and PRIMARY; ObjectsFind
									// files them under Index or Constraint by key name.
									ObjectsFind(tableName, tableNameSt, @"SHOW INDEX FROM {0}");
								}
							}
						}
					}
				}
			}
			if (operation.SearchMode == ObjectSearchMode.Programmability)
			{
				foreach (string ownerDb in OwnerObjects)
				{
					if (operation.CancelRequested)
						return;
					if (FindTypes.Contains("Table") || FindTypes.Contains("View"))
					{
						string sqlRes = String.Empty;
						string tableNameSt = String.Empty;
						if (ConnectionSupport.ServerInformation.IsPropertySupported("SupportsInformationSchema"))
						{
							// Reached only when both Table and View are selected, because the
							// outer check requires at least one; the combined query tags each row
							// TABLE or VIEW.
							if (FindTypes.Contains("Table") == FindTypes.Contains("View"))
							{
								sqlRes = @"SELECT t.table_name, CASE t.table_type WHEN 'VIEW' THEN 'VIEW' WHEN 'BASE TABLE' THEN 'TABLE' WHEN 'SYSTEM VIEW' THEN 'TABLE' WHEN 'TEMPORARY' THEN 'TABLE' ELSE IF(t.create_options IS NULL, 'VIEW', 'TABLE') END AS object_type FROM information_schema.tables AS t WHERE LOWER(t.table_schema) = LOWER('{0}') ORDER BY t.table_name";
							}
							else if (FindTypes.Contains("Table"))
							{
								sqlRes = MySqlMetaDataSql.GetTablesSqlText(MetaDataQueryType.Both, ConnectionSupport.ServerInformation);
							}
							else
							{
								sqlRes = MySqlMetaDataSql.GetViewsSqlText(MetaDataQueryType.Both, ConnectionSupport.ServerInformation);
							}

							// The owner goes inside a quoted string literal in the query, so its
							// quotes are doubled instead of turned into an identifier.
							tableNameSt = nameConverter.DoubleStringQuote(ownerDb);
						}
						else
						{
							// Without information_schema only the tables query is used, and the
							// owner is inserted as a quoted identifier.
							sqlRes = MySqlMetaDataSql.GetTablesSqlText(MetaDataQueryType.Both, ConnectionSupport.ServerInformation);
							tableNameSt = nameConverter.Validate(ownerDb, ValidateOptions.Input | ValidateOptions.Quote | ValidateOptions.NormalizeQuote);
						}
						// The key carries the owner database; the empty value means the results
						// have no parent table.
						ObjectsFind(new KeyValuePair<string, string>(ownerDb, String.Empty), tableNameSt, sqlRes);
					}
					if (operation.CancelRequested)
						return;
					if (FindTypes.Contains("Constraint"))
					{
						if (ConnectionSupport.ServerInformation.ServerVersionNumber >= 50030) // MySql 5.0.30 and further
						{
							// Lists only foreign keys: key_column_usage rows whose
							// referenced_table_schema is set.
							ObjectsFind(new KeyValuePair<string, string>(ownerDb, String.Empty), nameConverter.DoubleStringQuote(ownerDb), @"SELECT constraint_name, table_name FROM information_schema.key_column_usage WHERE constraint_schema = '{0}' AND referenced_table_schema IS NOT NULL");
						}
					}
					// Procedures, functions, triggers and events are all searched only when the
					// server reports the "Procedure" property.
					if (ConnectionSupport.ServerInformation.IsPropertySupported("Procedure"))
					{
						if (FindTypes.Contains("Procedure"))
						{
							ObjectsFind(new KeyValuePair<string, string>(ownerDb, String.Empty), nameConverter.DoubleStringQuote(ownerDb), MySqlMetaDataSql.GetRoutinesSqlText(MetaDataQueryType.Both, ConnectionSupport.ServerInformation, true));
						}
						if (operation.CancelRequested)
							return;
						if (FindTypes.Contains("Function"))
						{
							ObjectsFind(new KeyValuePair<string, string>(ownerDb, String.Empty), nameConverter.DoubleStringQuote(ownerDb), MySqlMetaDataSql.GetRoutinesSqlText(MetaDataQueryType.Both, ConnectionSupport.ServerInformation, false));
						}
						if (operation.CancelRequested)
							return;
						if (ConnectionSupport.ServerInformation.IsPropertySupported("Trigger") && FindTypes.Contains("Trigger"))
						{
							ObjectsFind(new KeyValuePair<string, string>(ownerDb, String.Empty), nameConverter.DoubleStringQuote(ownerDb), MySqlMetaDataSql.GetTriggersSqlText(MetaDataQueryType.Both, null));
						}
						if (operation.CancelRequested)
							return;
						if (ConnectionSupport.ServerInformation.IsPropertySupported("Event") && FindTypes.Contains("Event"))
						{
							ObjectsFind(new KeyValuePair<string, string>(ownerDb, String.Empty), nameConverter.DoubleStringQuote(ownerDb), MySqlMetaDataSql.GetEventsSqlText(MetaDataQueryType.Both, null));
						}
					}
				}
				// UDFs are server-wide, so this query runs once outside the owner loop with an
				// empty database key.
				if (ConnectionSupport.ServerInformation.IsPropertySupported("Udf") && FindTypes.Contains("Udf"))
				{
					ObjectsFind(new KeyValuePair<string, string>(String.Empty, String.Empty), String.Empty, MySqlMetaDataSql.GetUdfsSqlText(MetaDataQueryType.Both, null));
				}
			}
			else if (operation.SearchMode == ObjectSearchMode.Source)
			{
				// Tables, views and UDFs are searched once per owner; routines, triggers and
				// events run one query that covers all owners through a schema condition.
				if (FindTypes.Contains("Table"))
				{
					foreach (string ownerDb in OwnerObjects)
					{
						FindSource(ownerDb, objectSearchPattern, dataSearchPattern, "Table");
					}
				}
				if (ConnectionSupport.ServerInformation.IsPropertySupported("Procedure"))
				{
					// Each information_schema table names its schema column differently, hence
					// routine_schema here and the other column names for events and triggers.
					string schemaSearchString = GetSchemaSearchString("routine_schema", OwnerObjects, nameConverter);
					if (FindTypes.Contains("View"))
					{
						foreach (string ownerDb in OwnerObjects)
						{
							FindSource(ownerDb, objectSearchPattern, dataSearchPattern, "View");
						}
					}
					if (ConnectionSupport.ServerInformation.IsPropertySupported("Event"))
					{
						if (FindTypes.Contains("Event"))
						{
							FindSource(GetSchemaSearchString("event_Schema", OwnerObjects, nameConverter), objectSearchPattern, dataSearchPattern, "Event");
						}
					}
					if (FindTypes.Contains("Function"))
					{
						FindSource(schemaSearchString, objectSearchPattern, dataSearchPattern, "Function");
					}
					if (FindTypes.Contains("Procedure"))
					{
						FindSource(schemaSearchString, objectSearchPattern, dataSearchPattern, "Procedure");
					}
					if (FindTypes.Contains("Trigger") && ConnectionSupport.ServerInformation.IsPropertySupported("Trigger"))
					{
						schemaSearchString = GetSchemaSearchString("event_object_schema", OwnerObjects, nameConverter);
							FindSource(schemaSearchString, objectSearchPattern, dataSearchPattern, "Trigger");
					}
				}
				// The UDF query in FindSource does not use its first argument, so each owner runs
				// the same query and the found names get that owner as their container.
				if (FindTypes.Contains("Udf"))
				{
					foreach (string ownerDb in OwnerObjects)
					{
						FindSource(ownerDb, objectSearchPattern, dataSearchPattern, "Udf");
					}
				}
			}
			else if (operation.SearchMode == ObjectSearchMode.Data)
			{
				// Data search runs only when Table or View is among the chosen types.
				if (FindTypes.Contains("Table") || FindTypes.Contains("View"))
					SearchData();
			}
		}

		protected override string GetSubCondition(int typeId)
		{
			string typeName = MySqlColumnType.GetTypeName(String.Empty, typeId);
			// BLOB columns are cast to char so LIKE can compare them as text.
			if (typeName == "BLOB" || typeName == "MEDIUMBLOB" || typeName == "LONGBLOB" || typeName == "TINYBLOB")
			{
				// Example: MEDIUMBLOB without MatchCase gives "UPPER(CAST({0} AS char)) LIKE
				// '{1}'", where {0} is the column and {1} the pattern.
				string pattern = FindOptions.MatchCase ? "CAST({0} AS char)" : "UPPER(CAST({0} AS char))";
				return pattern + " LIKE '{1}'";
			}
			return base.GetSubCondition(typeId);
		}

		protected override bool CanFormatObjectText(IDbObject dbObject)
		{
			// Triggers, events and views are never formatted, even when the base allows it.
			return base.CanFormatObjectText(dbObject) && dbObject.ObjectType != "Trigger" && dbObject.ObjectType != "Event" && dbObject.ObjectType != "View";
		}


		/// <summary>
		/// Uses the running search operation as the cancellation source.
		/// </summary>
		private ICollection<KeyValuePair<string, string>> GetAllTablesViews(string database, bool alltables, bool allviews)
		{
			return GetAllTablesViews(database, alltables, allviews, operation);
		}

		/// <summary>
		/// Returns (database, name) pairs in query order, or an empty list when neither flag is
		/// set.
		/// </summary>
		private ICollection<KeyValuePair<string, string>> GetAllTablesViews(string database, bool alltables, bool allviews, IAsyncOperation asyncCallback)
		{
			//list of table and view name
			bool supportsIS = ConnectionSupport.ServerInformation.IsPropertySupported("SupportsInformationSchema");

			List<KeyValuePair<string, string>> tableNameList = new List<KeyValuePair<string, string>>();

			if (!alltables && !allviews)
			{
				return tableNameList;
			}

			string sqlResulting;
			if (supportsIS)
			{
				if (alltables && allviews)
				{
					sqlResulting = String.Format(CultureInfo.InvariantCulture, 
						@"SELECT t.table_name, CASE t.table_type WHEN 'VIEW' THEN 'VIEW' WHEN 'BASE TABLE' THEN 'TABLE' WHEN 'SYSTEM VIEW' THEN 'TABLE' WHEN 'TEMPORARY' THEN 'TABLE' ELSE IF(t.create_options IS NULL, 'VIEW', 'TABLE') END AS object_type FROM information_schema.tables AS t WHERE LOWER(t.table_schema) = LOWER('{0}') ORDER BY t.table_name",
						nameConverter.DoubleStringQuote(database));
				}
				else
				{
					// The unused trailing arguments fill {1} and {2} when the chosen template has
					// them; String.Format ignores extra arguments.
					sqlResulting = String.Format(CultureInfo.InvariantCulture, alltables
						? MySqlMetaDataSql.GetTablesSqlText(MetaDataQueryType.Both, ConnectionSupport.ServerInformation)
						: MySqlMetaDataSql.GetViewsSqlText(MetaDataQueryType.Both, ConnectionSupport.ServerInformation), nameConverter.DoubleStringQuote(database), String.Empty, "''");
				}
			}
			else
			{
				// Without information_schema the tables query is used whatever the flags are.
				sqlResulting = String.Format(CultureInfo.InvariantCulture, MySqlMetaDataSql.GetTablesSqlText(MetaDataQueryType.Both, ConnectionSupport.ServerInformation), nameConverter.Validate(database, ValidateOptions.Input | ValidateOptions.Quote | ValidateOptions.NormalizeQuote));
			}

			QueryHelper.ExecuteReader(ConnectionSupport, sqlResulting,
				delegate(IDataReader reader)
			{
				try
				{
					while (reader.Read())
					{
						// With information_schema the name is read by column name; otherwise it is
						// the first column, read through the helper.
						tableNameList.Add(new KeyValuePair<string, string>(database,
							supportsIS ? reader.GetString(reader.GetOrdinal("TABLE_NAME")) : MySqlDbObjectUtils.GetStringFromReader(reader, 0, ConnectionSupport)));
						// On cancellation the list collected so far is returned.
						if (asyncCallback.CancelRequested)
							return;
					}
				}
				finally
				{
					if (reader != null)
						reader.Close();
				}
			});
			
			return tableNameList;
		}

		/// <summary>
		/// database.Key is the schema and database.Value the table, or empty; objectName fills {0}
		/// in non-column queries; sql must be an unformatted template, because its text selects
		/// both how names are read and which result type is recorded.
		/// </summary>
		private void ObjectsFind(KeyValuePair<string, string> database, string objectName, string sql)
		{
			IServerInformation srvcInfo = ConnectionSupport.ServerInformation;

			bool supportsIS = srvcInfo.IsPropertySupported("SupportsInformationSchema");
			bool dboSearch = sql == MySqlMetaDataSql.GetColumnsSqlText(MetaDataQueryType.Both, ConnectionSupport.ServerInformation, false, false);

			IDataReader reader = null;

			try
			{
				try
				{
					if (supportsIS && dboSearch)
					{
						// Through information_schema the column query takes schema and table as
						// string literals in {0} and {1}.
						reader = QueryHelper.ExecuteReader(operation.Command, String.Format(CultureInfo.InvariantCulture, sql, nameConverter.DoubleStringQuote(database.Key), nameConverter.DoubleStringQuote(database.Value)), srvcInfo);
					}
					else
					{
						reader = QueryHelper.ExecuteReader(operation.Command, String.Format(CultureInfo.InvariantCulture, sql, objectName), srvcInfo);
					}
				}
				catch (Exception e)
				{
					// A non-fatal query error skips this object and the search goes on; fatal
					// errors are rethrown.
					if (ConnectionSupport.IsFatalError(e))
						throw;

					return;
				}

				if (operation.CancelRequested)
					return;

				// Set per SHOW INDEX row and used when that row's result is recorded.
				bool unique = false;

				while (reader.Read())
				{
					if (operation.CancelRequested)
						return;

					string name;

					if (dboSearch)
					{
						name = supportsIS ? reader.GetString(0) : MySqlDbObjectUtils.GetStringFromReader(reader, 0, ConnectionSupport);
					}
					else if (sql == @"SHOW INDEX FROM {0}")
					{
						// SHOW INDEX column 2 is Key_name, and column 1, Non_unique, holds 0 for a
						// unique key.
						name = MySqlDbObjectUtils.GetStringFromReader(reader, 2, ConnectionSupport);
						unique = reader.GetValue(1).ToString() == "0";
					}
					else
					{
						if (supportsIS)
						{
							if (sql == MySqlMetaDataSql.GetTablesSqlText(MetaDataQueryType.Both, srvcInfo) ||
								sql == MySqlMetaDataSql.GetViewsSqlText(MetaDataQueryType.Both, srvcInfo) ||
								sql == @"SELECT t.table_name, CASE t.table_type WHEN 'VIEW' THEN 'VIEW' WHEN 'BASE TABLE' THEN 'TABLE' WHEN 'SYSTEM VIEW' THEN 'TABLE' WHEN 'TEMPORARY' THEN 'TABLE' ELSE IF(t.create_options IS NULL, 'VIEW', 'TABLE') END AS object_type FROM information_schema.tables AS t WHERE LOWER(t.table_schema) = LOWER('{0}') ORDER BY t.table_name")
							{
								name = reader.GetString(reader.GetOrdinal("TABLE_NAME"));
							}
							else
							{
								name = MySqlDbObjectUtils.GetStringFromReader(reader, 0, ConnectionSupport);
							}
						}
						else
						{
							name = MySqlDbObjectUtils.GetStringFromReader(reader, 0, ConnectionSupport);
						}
					}

					// The status bar is updated for every name, then again with true once the name
					// matches.
					operation.StatusBarText(database.Key, name, false);

					// The comparison ignores case unless MatchCase is on.
					if (IsMatch(name, dataSearchPattern, !FindOptions.MatchCase))
					{
						operation.StatusBarText(database.Key, name, true);

						// True only when information_schema is missing and sql is the tables
						// template; the next branch takes the same template when it is present.
						if (!((supportsIS) || sql != MySqlMetaDataSql.GetTablesSqlText(MetaDataQueryType.Both, srvcInfo)))
						{
							if (FindTypes.Contains("Table"))
								AddResult(database.Key, null, null, name, "Table", 0, "");
						}
						else if (sql == MySqlMetaDataSql.GetTablesSqlText(MetaDataQueryType.Both, srvcInfo))
						{
							if (FindTypes.Contains("Table"))
								AddResult(database.Key, null, null, name, "Table", 0, "");
						}
						else if (
							srvcInfo.IsPropertySupported("View") && sql == MySqlMetaDataSql.GetViewsSqlText(MetaDataQueryType.Both, srvcInfo))
						{
							if (FindTypes.Contains("View"))
								AddResult(database.Key, null, null, name, "View", 0, "");
						}
						else if (sql == @"SELECT t.table_name, CASE t.table_type WHEN 'VIEW' THEN 'VIEW' WHEN 'BASE TABLE' THEN 'TABLE' WHEN 'SYSTEM VIEW' THEN 'TABLE' WHEN 'TEMPORARY' THEN 'TABLE' ELSE IF(t.create_options IS NULL, 'VIEW', 'TABLE') END AS object_type FROM information_schema.tables AS t WHERE LOWER(t.table_schema) = LOWER('{0}') ORDER BY t.table_name")
						{
							// The combined query reports each object's kind in object_type, so one
							// pass yields both tables and views.
							if (reader.GetString(reader.GetOrdinal("object_type")) == "TABLE")
							{
								if (FindTypes.Contains("Table"))
									AddResult(database.Key, null, null, name, "Table", 0, "");
							}
							else
							{
								if (FindTypes.Contains("View"))
									AddResult(database.Key, null, null, name, "View", 0, "");
							}
						}
						else if (
							srvcInfo.IsPropertySupported("Procedure") && sql == MySqlMetaDataSql.GetRoutinesSqlText(MetaDataQueryType.Both, srvcInfo, true))
						{
							AddResult(database.Key, null, null, name, "Procedure", 0, "");
						}
						else if (
							srvcInfo.IsPropertySupported("Function") && sql == MySqlMetaDataSql.GetRoutinesSqlText(MetaDataQueryType.Both, srvcInfo, false))
						{
							AddResult(database.Key, null, null, name, "Function", 0, "");
						}
						else if (
							srvcInfo.IsPropertySupported("Trigger") && sql == MySqlMetaDataSql.GetTriggersSqlText(MetaDataQueryType.Both, null))
						{
							AddResult(database.Key, null, null, name, "Trigger", 0, "");
						}
						else if (sql == MySqlMetaDataSql.GetUdfsSqlText(MetaDataQueryType.Both, null))
						{
							AddResult(database.Key, null, null, name, "Udf", 0, "");
						}
						else if (srvcInfo.IsPropertySupported("Event") && sql == MySqlMetaDataSql.GetEventsSqlText(MetaDataQueryType.Both, null))
						{
							AddResult(database.Key, null, null, name, "Event", 0, "");
						}
						else if (dboSearch)
						{
							AddResult(database.Key, database.Value, null, name, "Column", 0, "");
						}
						else if (sql == @"SHOW INDEX FROM {0}")
						{
							// Example: key "PRIMARY" is recorded as a Primary constraint, while
							// "uk_email" with Non_unique 0 becomes a UniqueKey.
							if (FindTypes.Contains("Index") && name != "PRIMARY")
								AddResult(database.Key, database.Value, "Table", name, unique ? "UniqueKey" : "Index", 0, "");
							if (FindTypes.Contains("Constraint") && name == "PRIMARY")
								AddResult(database.Key, database.Value, "Table", name, "Primary", 0, "");
						}
						else if (sql == @"SELECT constraint_name, table_name FROM information_schema.key_column_usage WHERE constraint_schema = '{0}' AND referenced_table_schema IS NOT NULL")
						{
							// The second column, table_name, becomes the foreign key's parent
							// table.
							AddResult(database.Key, reader.GetString(1), "Table", name, "ForeignKey", 0, "");
						}

						if (operation.CancelRequested)
							return;
					}
				}
			}
			finally
			{
				// The reader is closed here only if it is still open, including after an early
				// return or an exception.
				if (reader != null && !reader.IsClosed)
				{
					reader.Close();
				}
			}
		}

		/// <summary>
		/// databaseCondition is an owner name for Table, View and Udf, but a SQL condition for
		/// routines, triggers and events; nameCondition is a regular expression tested on each
		/// name; matching objects are collected and then searched in full text.
		/// </summary>
		private void FindSource(string databaseCondition, string nameCondition, string sourceMask, string type)
		{
			if (operation.CancelRequested)
				return;
			IDataReader reader = null;
			string query = null;
			// One slot reused for each row's object name.
			string[] namePair = new string[1];
			string containerName = string.Empty;
			bool supportsIS = ConnectionSupport.ServerInformation.IsPropertySupported("SupportsInformationSchema");
			switch (type)
			{
				case "Trigger":
					// Triggers and events have no base filter, so the condition is joined with
					// WHERE; routine queries already filter on routine_type and use AND.
					query = String.Format(CultureInfo.InvariantCulture, @"SELECT event_object_schema, trigger_name FROM information_schema.triggers {0}",
						!String.IsNullOrEmpty(databaseCondition) ? " WHERE " + databaseCondition : "");
					break;
				case "Procedure":
					query =
						String.Format(CultureInfo.InvariantCulture, @"SELECT routine_schema, routine_name FROM information_schema.routines WHERE routine_type = 'PROCEDURE' {0}",
							!String.IsNullOrEmpty(databaseCondition) ? " AND " + databaseCondition : "");
					break;
				case "Function":
					query = String.Format(CultureInfo.InvariantCulture, @"SELECT routine_schema, routine_name FROM information_schema.routines WHERE routine_type = 'FUNCTION' {0}",
						!String.IsNullOrEmpty(databaseCondition) ? " AND " + databaseCondition : "");
					break;
				case "Event":
					query = String.Format(CultureInfo.InvariantCulture, @"SELECT event_schema, event_name FROM information_schema.events {0} ORDER BY event_name",
						!String.IsNullOrEmpty(databaseCondition) ? " WHERE " + databaseCondition : "");
					break;
				case "Table":
					query = MySqlMetaDataSql.GetTablesSqlText(MetaDataQueryType.Both, ConnectionSupport.ServerInformation);
					if (supportsIS)
					{
						query = String.Format(CultureInfo.InvariantCulture, query, nameConverter.DoubleStringQuote(databaseCondition));
					}
					else
					{
						query = String.Format(CultureInfo.InvariantCulture, query, nameConverter.Validate(databaseCondition, ValidateOptions.Input | ValidateOptions.Quote | ValidateOptions.NormalizeQuote));
					}
					break;
				case "View":
					if (supportsIS)
					{
						query = MySqlMetaDataSql.GetViewsSqlText(MetaDataQueryType.Both, ConnectionSupport.ServerInformation);
						query = String.Format(CultureInfo.InvariantCulture, query, nameConverter.DoubleStringQuote(databaseCondition));
					}
					break;
				case "Primary":
				case "Index":
					query = String.Format(CultureInfo.InvariantCulture, @"SHOW INDEX FROM {0}", databaseCondition);
					break;
				case "Udf":
					query = MySqlMetaDataSql.GetUdfsSqlText(MetaDataQueryType.Both, null);
					break;
				default:
					// Any type outside the cases above is rejected.
					throw new Exception("Undefined type");
			}

			List<DbObjectInfo> listMask = new List<DbObjectInfo>();

			try
			{
				reader = QueryHelper.ExecuteReader(operation.Command, query, ConnectionSupport.ServerInformation);
				if (operation.CancelRequested)
					return;
				while (reader.Read())
				{
					if (operation.CancelRequested)
						return;

					if (type == "Table" || type == "View" || type == "Primary" || type == "Index" || type == "Column")
					{
						// Index-type rows take the name from Key_name and keep or drop PRIMARY to
						// match the requested type.
						if (type == "Index" || type == "Primary")
						{
							namePair[0] = MySqlDbObjectUtils.GetStringFromReader(reader, 2, ConnectionSupport);
						}
						else
						{
							namePair[0] = supportsIS ? reader.GetString(0) : MySqlDbObjectUtils.GetStringFromReader(reader, 0, ConnectionSupport);
						}

						if ((type == "Index" && namePair[0] == "PRIMARY") || (type == "Primary" && namePair[0] != "PRIMARY"))
							continue;
					}
					else
					{
						// Routine, trigger and event rows give the schema in column 0 as the
						// container and the name in column 1; UDF rows have the name in column 0
						// and no container.
						if (type != "Udf")
						{
							if (type == "Column")
							{
								containerName = databaseCondition;
							}
							else
							{
								containerName = supportsIS ? reader.GetString(0) : MySqlDbObjectUtils.GetStringFromReader(reader, 0, ConnectionSupport);
							}
						}

						if (!supportsIS && type == "Column")
						{
							namePair[0] = MySqlDbObjectUtils.GetStringFromReader(reader, 0, ConnectionSupport);
						}
						else
						{
							namePair[0] = reader.GetString(type == "Column" || type == "Udf" ? 0 : 1);
						}
					}

					// Names are always matched ignoring case, whatever MatchCase says.
					var match = Regex.Match(namePair[0], nameCondition, RegexOptions.IgnoreCase);
					if (match.Success)
					{
						// containerName is never reset, so for Table, View and Udf it stays empty
						// and databaseCondition becomes the container.
						listMask.Add(new DbObjectInfo(string.IsNullOrEmpty(containerName) ? databaseCondition : containerName, String.Empty, namePair[0], type, String.Empty, string.Empty, nameConverter));
					}
				}
			}
			finally
			{
				if (reader != null)
					reader.Close();
			}

			// Reached only when the scan was not cancelled; cancellation returns before this
			// point.
			FullTextSearch(listMask);
		}

		private void SearchData()
		{
			// Holds string[] triples of database, name and type for every object to scan, built
			// for all owners before any data is read.
			ArrayList objectNameList = new ArrayList();
			foreach (string database in OwnerObjects)
			{
				if (FindTypes.Contains("Table"))
					ObjectListNameAdd(objectNameList, database, true, false);
				if (FindTypes.Contains("View"))
					ObjectListNameAdd(objectNameList, database, false, true);
			}
			for (int i = 0; i < objectNameList.Count; i++)
			{
				// Cancellation is checked between objects, so a running LookForData finishes
				// first.
				if (operation.CancelRequested)
					return;
				var oNameElement = (string[])objectNameList[i];
				DbObjectInfo obj = new DbObjectInfo(oNameElement[0], null, oNameElement[1], oNameElement[2], null, null, nameConverter);
				LookForData(obj);
			}
		}

		/// <summary>
		/// Exactly one of table and view must be true; when FindObjects is non-empty, only objects
		/// listed under their type as "db.name" are added.
		/// </summary>
		private void ObjectListNameAdd(ArrayList nameList, string databaseName, bool table, bool view)
		{
			if (table == view)
				throw new ArgumentException("Exactly one of table and view must be set.");
			string objectType = table ? "Table" : "View";
			bool hasObjects = false;
			if (FindObjects != null && FindObjects.Count > 0)
			{
				// A non-empty FindObjects that has no entry for this type selects nothing of it.
				if (!FindObjects.ContainsKey(objectType))
					return;
				hasObjects = true;
			}
			foreach (KeyValuePair<string, string> tableNameList in GetAllTablesViews(databaseName, table, view))
			{
				if (operation.CancelRequested)
					return;
				if (hasObjects)
				{
					// Example: with FindObjects["Table"] holding "shop.orders", shop.orders is
					// added and shop.items is skipped.
					string nameObj = String.Format("{0}.{1}", databaseName, tableNameList.Value);
					if (!FindObjects[objectType].Contains(nameObj))
						continue;
				}
				nameList.Add(new[] { databaseName, tableNameList.Value, objectType });
			}
		}
	}
}
