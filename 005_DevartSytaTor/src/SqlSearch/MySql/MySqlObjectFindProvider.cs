/*
 * Searches a MySQL server for database objects whose names match a pattern, and lists tables and
 * views for searching inside their data. SearchOperation runs the base work first and then picks a
 * path by search mode. Database mode scans the columns, indexes and constraints of each table,
 * then runs one describing query per database and object type, taken from a lazily built query
 * map. Common mode builds information_schema queries filtered by schema conditions and passes the
 * matches to FullTextSearch. Specific mode collects table and view names and calls LookForData on
 * each. GetDBObjects is the shared table and view lister, and cancellation is checked on the
 * operation object between queries and rows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Devart.SytaTor;
using Devart.SytaTor.MySql;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.DbObjects;
using Devart.SytaTor.DbObjects.MySql;
using Devart.SytaTor.Utils;
using Devart.Shell;

namespace Devart.SytaTor.SqlSearch.MySql
{
    /// <summary>
    /// Implementation of MySQL specific operations of search for database objects.
    /// </summary>
    internal class MySqlObjectFindProvider : DbObjectFindProvider
    {
        #region SearchObjectInfoList

        /// <summary>
        /// Built once, on the first call to GetSearchObjectInfoList, from the ServerInformation in
        /// effect at that moment. It is shared by every search, and SearchTableObjects changes the
        /// Column entry's OwnerType while a search runs.
        /// </summary>
        private Dictionary<SearchObjectType, SearchObjectDescriberInfo> searchObjectInfoList;
        /// <summary>
        /// Maps each search type to a describing query with {0}/{1} placeholders, which
        /// SearchObjectsByDescribeInfo fills in. Entries that set ObjectType report that fixed type
        /// for each match. Index and Constraint set only OwnerType, and TableViewIS sets neither,
        /// so for these three the type of each result comes from ReadObjectTypeFromReader.
        /// </summary>
        private Dictionary<SearchObjectType, SearchObjectDescriberInfo> GetSearchObjectInfoList()
        {
            if (searchObjectInfoList == null)
            {
                // TableViewIS lists tables and views in one query and maps table_type to 'Table'
                // or 'View' in object_type, with sequences left out. The Index query keeps only
                // non-unique, non-PRIMARY keys of the table in {0}. The Constraint query takes the
                // schema in {0} and the table in {1}.
                Dictionary<SearchObjectType, SearchObjectDescriberInfo> value = new Dictionary<SearchObjectType, SearchObjectDescriberInfo>
				{
					{ SearchObjectType.Table, new SearchObjectDescriberInfo
					                         	{
					                         		Query = MySqlMetaDataSql.GetTablesSqlText(MetaDataQueryType.Search, ConnectionSupport.ServerInformation, MySqlMetaDataSql.UseSchemaInformation(ConnectionSupport.ServerInformation)),
					                         		ObjectType = "Table",
					                         	} },
					{ SearchObjectType.View, new SearchObjectDescriberInfo
					                         	{
					                         		Query = MySqlMetaDataSql.GetViewsSqlText(MetaDataQueryType.Search, ConnectionSupport.ServerInformation),
					                         		ObjectType = "View",
					                         	} },
					{ SearchObjectType.TableViewIS, new SearchObjectDescriberInfo
                                    		 		{
                                    		 			Query = DescribingQueriesTweaker.EnsureCorrectDescribingCollation(@"SELECT t.table_name, CASE t.table_type
          WHEN 'VIEW' THEN 'View' 
          WHEN 'BASE TABLE' THEN 'Table'
          WHEN 'SYSTEM VIEW' THEN 'View'
          WHEN 'TEMPORARY' THEN 'Table'
          ELSE IF(t.create_options IS NULL, 'View', 'Table')
          END AS object_type
FROM information_schema.tables AS t
WHERE
  t.table_schema #if(collation)#COLLATE #collation# #endif# = '{0}'
  AND t.table_type <> 'SEQUENCE'
ORDER BY
  t.table_name", ConnectionSupport.ServerInformation),
                                    		 		} },
					{ SearchObjectType.Column, new SearchObjectDescriberInfo
					                           	{
					                           		Query = MySqlMetaDataSql.GetColumnsSqlText(MetaDataQueryType.Search, ConnectionSupport.ServerInformation, false, false, false),
					                           		ObjectType = "Column",
					                           	} },
					{ SearchObjectType.Sequence, new SearchObjectDescriberInfo
					                             	{
					                             		Query = MySqlMetaDataSql.GetSequenceSqlText(MetaDataQueryType.Search, ConnectionSupport.ServerInformation),
					                             		ObjectType = "Sequence",
					                             	} },
					{ SearchObjectType.Package, new SearchObjectDescriberInfo
					                            	{
					                            		Query = MySqlMetaDataSql.GetPackageSqlText(MetaDataQueryType.Search, ConnectionSupport.ServerInformation),
					                            		ObjectType = "Package",
					                            	} },
					{ SearchObjectType.Procedure, new SearchObjectDescriberInfo
					                              	{
					                              		Query = MySqlMetaDataSql.GetRoutinesSqlText(MetaDataQueryType.Search, ConnectionSupport.ServerInformation, true),
					                              		ObjectType = "Procedure",
					                              	} },
					{ SearchObjectType.Function, new SearchObjectDescriberInfo
					                             	{
					                             		Query = MySqlMetaDataSql.GetRoutinesSqlText(MetaDataQueryType.Search, ConnectionSupport.ServerInformation, false),
					                             		ObjectType = "Function",
					                             	} },
					{ SearchObjectType.Trigger, new SearchObjectDescriberInfo
					                            	{
					                            		Query = MySqlMetaDataSql.GetTriggersSqlText(MetaDataQueryType.Search, ConnectionSupport.ServerInformation),
					                            		ObjectType = "Trigger",
					                            	} },
					{ SearchObjectType.Event, new SearchObjectDescriberInfo
					                          	{
					                          		Query = MySqlMetaDataSql.GetEventsSqlText(MetaDataQueryType.Search, ConnectionSupport.ServerInformation),
					                          		ObjectType = "Event",
					                          	} },
					{ SearchObjectType.Udf, new SearchObjectDescriberInfo
					                        	{
					                        		Query = MySqlMetaDataSql.GetUdfsSqlText(MetaDataQueryType.Search),
					                        		ObjectType = "Udf",
					                        	} },
					{ SearchObjectType.Index, new SearchObjectDescriberInfo
					                          	{
					                          		Query = "SHOW INDEX FROM {0} WHERE key_name != 'PRIMARY' AND non_unique != 0",
					                          		OwnerType = "Table",
					                          	} },
					{ SearchObjectType.Constraint, new SearchObjectDescriberInfo
					                               	{
					                               		Query = DescribingQueriesTweaker.EnsureCorrectDescribingCollation(@"SELECT
  constraint_name, constraint_type
FROM information_schema.table_constraints
WHERE
  table_schema #if(collation)#COLLATE #collation# #endif# = '{0}'
  AND table_name #if(collation)#COLLATE #collation# #endif# = '{1}'", ConnectionSupport.ServerInformation),
					                               		OwnerType = "Table",
					                               	} }
				};
                // Caches the map so the metadata SQL is generated only once per provider instance.
                this.searchObjectInfoList = value;
            }
            return searchObjectInfoList;
        }
        #endregion

        /// <summary>
        /// TypeName serves both as the entry in FindTypes and as the server property name passed to
        /// IsPropertySupported. Table must come before View, because GetSearchTypes decides whether
        /// View is folded into TableViewIS while it handles Table.
        /// </summary>
        private static readonly (string TypeName, SearchObjectType SearchType)[] PossibleSearchTypes =
        {
            ("Table", SearchObjectType.Table),
            ("View", SearchObjectType.View),
            ("Sequence", SearchObjectType.Sequence),
            ("Package", SearchObjectType.Package),
            ("Procedure", SearchObjectType.Procedure),
            ("Function", SearchObjectType.Function),
            ("Event", SearchObjectType.Event),
            ("Trigger", SearchObjectType.Trigger)
        };

        public MySqlObjectFindProvider(IIocContainer container)
            : base(container)
        { }

        #region Custom search settings

        /// <summary>
        /// Returns the type names offered for a search mode. Specific mode yields only Table and
        /// View. For example, Database mode on a server that supports Udf but not Sequence or
        /// Package yields Table, View, Function, Procedure, Trigger, Event, Column, Index,
        /// Constraint, Udf.
        /// </summary>
        public override List<string> GetSearchObjectTypes(ObjectSearchMode mode)
        {
            var res = new List<string>(new[] { "Table", "View" });
            if (mode == ObjectSearchMode.Database || mode == ObjectSearchMode.Common)
            {
                res.AddRange(new[] { "Function", "Procedure", "Trigger", "Event" });
            }

            if (mode == ObjectSearchMode.Database)
            {
                res.AddRange(new[] { "Column", "Index", "Constraint" });
                // Without a connection, the server-dependent types Udf, Sequence and Package are
                // left out in Database mode.
                if (ConnectionSupport != null)
                {
                    if (ConnectionSupport.ServerInformation.IsPropertySupported("Udf"))
                        res.Add("Udf");
                    if (ConnectionSupport.ServerInformation.IsPropertySupported("Sequence"))
                        res.Add("Sequence");
                    if (ConnectionSupport.ServerInformation.IsPropertySupported("Package"))
                        res.Add("Package");
                }
            }

            if (mode == ObjectSearchMode.Common)
            {
                if (ConnectionSupport.ServerInformation.IsPropertySupported("Sequence"))
                    res.Add("Sequence");
                if (ConnectionSupport.ServerInformation.IsPropertySupported("Package"))
                    res.Add("Package");
            }

            return res;
        }

        /// <summary>
        /// Runs two separate listings, one for tables only and one for views only, so each name
        /// comes back with its own kind. GetDBObjects fills a list right away, so both queries
        /// execute here and not when the sequences are enumerated. The method always returns true.
        /// </summary>
        public override bool GetObjectsForDataSearch(string database, IAsyncOperation admin, out IEnumerable<string> tables, out IEnumerable<string> views)
        {
            tables = GetDBObjects(database, true, false, admin).Select(t => t.Name);
            views = GetDBObjects(database, false, true, admin).Select(t => t.Name);
            return true;
        }

        public override IEnumerable<string> GetAvailableDatabases()
        {
            // The connection is opened first so the object cache can read database names through
            // it.
            ConnectionSupport.Open();
            return Container.Resolve<IDbObjectCache>().GetDatabaseNames(ConnectionSupport);
        }

        public override string GetTypeGroupName(string type)
        {
            return "Common";
        }

        protected override string GetSchemaTableQuery(string table)
        {

            // LIMIT 0 returns no rows, only the result's column metadata. The table name is
            // inserted as given, so the caller must pass an already quoted name.
            return string.Format(CultureInfo.InvariantCulture, "SELECT * FROM {0} LIMIT {1}", table, 0);
        }

        #endregion

        #region Search Methods

        protected override void SearchOperation()
        {
            // In Specific mode, if neither Table nor View is among the find types, nothing beyond
            // the base operation runs.
            base.SearchOperation();
            if (operation.SearchMode == ObjectSearchMode.Database)
                SearchDB();
            else if (operation.SearchMode == ObjectSearchMode.Common)
                SearchServer();
            else if (operation.SearchMode == ObjectSearchMode.Specific && (FindTypes.Contains("Table") || FindTypes.Contains("View")))
                SearchTablesAndViews();
        }

        /// <summary>
        /// Searches in a fixed order. First come objects nested in tables (columns, constraints,
        /// indexes). Then each selected type is searched in each owner database. Udf is searched
        /// last, once, with no database, because its query is not tied to a schema.
        /// </summary>
        private void SearchDB()
        {
            SearchTableObjects();

            SearchObjectType[] searchTypes = this.GetSearchTypes().ToArray();

            foreach (string ownerDatabase in OwnerObjects)
            {
                if (operation.CancelRequested)
                    return;

                // The string-quoted form of the name, used when the describing query compares it
                // as a literal.
                string databaseName = nameConverter.DoubleStringQuote(ownerDatabase);

                foreach (SearchObjectType obType in searchTypes)
                {
                    if (operation.CancelRequested)
                        return;

                    // On servers without information_schema support, the Table query gets the
                    // database as a back-quoted identifier, while the other types get the
                    // string-quoted name. SearchObjectsByDescribeInfo uses this argument only when
                    // information_schema is not supported.
                    string correctedName = (obType == SearchObjectType.Table
                        && !ConnectionSupport.ServerInformation.IsPropertySupported("SupportsInformationSchema"))
                                ? nameConverter.Validate(ownerDatabase, ValidateOptions.WithBackQuotes)
                                : databaseName;

                    // Owner is null here, so when information_schema is supported the {1}
                    // placeholder receives the quoted form of null.
                    SearchObjectsByDescribeInfo(ownerDatabase, null, correctedName, obType);
                }
            }

            if (ConnectionSupport.ServerInformation.IsPropertySupported("Udf") && FindTypes.Contains("Udf"))
                SearchObjectsByDescribeInfo(null, null, string.Empty, SearchObjectType.Udf);
        }

        /// <summary>
        /// Returns at once when none of Column, Index or Constraint is requested. Otherwise it
        /// lists every table and view of each owner database and runs up to three queries per
        /// object, checking for cancellation between them.
        /// </summary>
        private void SearchTableObjects()
        {
            bool needSearchColumnsInTables = FindTypes.Contains("Column");
            bool needSearchIndices = FindTypes.Contains("Index");
            bool needSearchConstraints = FindTypes.Contains("Constraint");

            if (!needSearchColumnsInTables && !needSearchIndices && !needSearchConstraints)
                return;

            foreach (string db in OwnerObjects)
            {
                if (operation.CancelRequested)
                    return;

                // Both tables and views are included, so columns of views are searched as well.
                // Index and constraint queries also run against views and simply find nothing or
                // fail quietly.
                IEnumerable<TableInfo> tables = GetDBObjects(db, true, true);
                foreach (TableInfo table in tables)
                {
                    if (operation.CancelRequested)
                        return;

                    // A dot-joined name with back-quoted parts. It is used as the query argument
                    // only on servers without information_schema support.
                    string schemaObjectName = nameConverter.Build(SchemaObjectNameFormat.Dot, ValidateOptions.WithBackQuotes, table.DatabaseName, table.Name);

                    // search in columns in tables
                    if (needSearchColumnsInTables)
                    {
                        // OwnerType is switched to the object's kind (Table or View) so that
                        // AddResult records the right owner type for each column found. It is
                        // cleared again afterwards because the map entry is shared by every later
                        // search.
                        GetSearchObjectInfoList()[SearchObjectType.Column].OwnerType = table.Type;
                        SearchObjectsByDescribeInfo(table.DatabaseName, table.Name, schemaObjectName, SearchObjectType.Column);
                        GetSearchObjectInfoList()[SearchObjectType.Column].OwnerType = null;
                    }
                    if (operation.CancelRequested)
                        return;

                    // search in constraints
                    if (needSearchConstraints)
                    {
                        SearchObjectsByDescribeInfo(table.DatabaseName, table.Name, schemaObjectName, SearchObjectType.Constraint);
                    }
                    if (operation.CancelRequested)
                        return;

                    // search in indices
                    if (needSearchIndices)
                    {
                        SearchObjectsByDescribeInfo(table.DatabaseName, table.Name, schemaObjectName, SearchObjectType.Index);
                    }
                }
            }
        }

        /// <summary>
        /// Yields the per-database search types. When information_schema is supported and both
        /// Table and View are requested, it yields TableViewIS in place of Table and skips View, so
        /// one query returns both kinds. For example, FindTypes {Table, View, Function} on a server
        /// supporting Function yields TableViewIS, Function. With FindTypes {View} alone, the Table
        /// step clears the flag and View is yielded by itself.
        /// </summary>
        private IEnumerable<SearchObjectType> GetSearchTypes()
        {
            bool showTablesWithInformationSchema = ConnectionSupport.ServerInformation.IsPropertySupported("SupportsInformationSchema")
                && FindTypes.Contains("View");
            foreach (var type in PossibleSearchTypes)
            {
                SearchObjectType searchType = type.SearchType;
                // Table and View are always treated as supported; every other type must be
                // reported by the server under its own name.
                bool isSupported = searchType == SearchObjectType.Table || searchType == SearchObjectType.View
                    || ConnectionSupport.ServerInformation.IsPropertySupported(type.TypeName);

                if (isSupported && FindTypes.Contains(type.TypeName))
                {
                    if (showTablesWithInformationSchema)
                    {
                        if (searchType == SearchObjectType.Table)
                            searchType = SearchObjectType.TableViewIS;
                        else if (searchType == SearchObjectType.View)
                            continue;
                    }
                    yield return searchType;
                }
                else if (searchType == SearchObjectType.Table)
                    showTablesWithInformationSchema = false;
            }
        }

        /// <summary>
        /// Common mode. Tables, UDFs and sequences are queried once per owner database. Views,
        /// events, functions, procedures, packages and triggers run only when the server supports
        /// Procedure. Apart from views, each of these runs as one query whose schema condition
        /// covers all owners.
        /// </summary>
        private void SearchServer()
        {
            if (FindTypes.Contains("Table"))
            {
                foreach (string owner in OwnerObjects)
                    SearchObjectsByDescribeInfo(owner, objectSearchPattern, "Table");
            }

            if (ConnectionSupport.ServerInformation.IsPropertySupported("Procedure"))
            {
                // A condition on routine_schema shared by the function, procedure and package
                // queries. Events and triggers build their own conditions on different column
                // names.
                string schemaCondition = GetSchemaSearchString("routine_schema", OwnerObjects);

                if (FindTypes.Contains("View"))
                {
                    foreach (string owner in OwnerObjects)
                        SearchObjectsByDescribeInfo(owner, objectSearchPattern, "View");
                }

                if (ConnectionSupport.ServerInformation.IsPropertySupported("Event") && FindTypes.Contains("Event"))
                    SearchObjectsByDescribeInfo(GetSchemaSearchString("event_Schema", OwnerObjects), objectSearchPattern, "Event");

                if (FindTypes.Contains("Function"))
                    SearchObjectsByDescribeInfo(schemaCondition, objectSearchPattern, "Function");

                if (FindTypes.Contains("Procedure"))
                    SearchObjectsByDescribeInfo(schemaCondition, objectSearchPattern, "Procedure");

                if (FindTypes.Contains("Package"))
                    SearchObjectsByDescribeInfo(schemaCondition, objectSearchPattern, "Package");

                if (FindTypes.Contains("Trigger") && ConnectionSupport.ServerInformation.IsPropertySupported("Trigger"))
                {
                    schemaCondition = GetSchemaSearchString("event_object_schema", OwnerObjects);
                    SearchObjectsByDescribeInfo(schemaCondition, objectSearchPattern, "Trigger");
                }
            }

            if (FindTypes.Contains("Udf"))
            {
                foreach (string owner in OwnerObjects)
                    SearchObjectsByDescribeInfo(owner, objectSearchPattern, "Udf");
            }

            if (FindTypes.Contains("Sequence") && ConnectionSupport.ServerInformation.IsPropertySupported("Sequence"))
            {
                foreach (string owner in OwnerObjects)
                    SearchObjectsByDescribeInfo(owner, objectSearchPattern, "Sequence");
            }
        }

        private ICollection<TableInfo> GetDBObjects(string database, bool includeTables, bool includeViews)
        {
            // Uses the current search operation for cancellation checks.
            return GetDBObjects(database, includeTables, includeViews, operation);
        }

        /// <summary>
        /// Returns an empty list when neither kind is requested. With information_schema support
        /// there are three query variants: both kinds (typed from object_type), tables only, or
        /// views only (typed by the flag). Without it, the tables query is used and every row is
        /// typed Table. For example, includeTables=true and includeViews=false gives one "Table"
        /// entry per returned row.
        /// </summary>
        private ICollection<TableInfo> GetDBObjects(string database, bool includeTables, bool includeViews, IAsyncOperation admin)
        {
            List<TableInfo> dbObjects = new List<TableInfo>();
            if (!includeTables && !includeViews)
                return dbObjects;

            bool useSchemaInformation = ConnectionSupport.ServerInformation.IsPropertySupported("SupportsInformationSchema");
            string tablesSQL;
            if (useSchemaInformation)
            {
                if (includeTables == includeViews)
                {
                    string sql = DescribingQueriesTweaker.EnsureCorrectDescribingCollation(@"SELECT t.table_name, CASE t.table_type
          WHEN 'VIEW' THEN 'View' 
          WHEN 'BASE TABLE' THEN 'Table'
          WHEN 'SYSTEM VIEW' THEN 'View'
          WHEN 'TEMPORARY' THEN 'Table'
          ELSE IF(t.create_options IS NULL, 'View', 'Table')
          END AS object_type
FROM information_schema.tables AS t
WHERE
  t.table_schema #if(collation)#COLLATE #collation# #endif# = '{0}'
  AND t.table_type <> 'SEQUENCE'
ORDER BY
  t.table_name", ConnectionSupport.ServerInformation);
                    // The database name is string-quoted into the '{0}' literal of the schema
                    // filter.
                    tablesSQL = string.Format(CultureInfo.InvariantCulture, sql, nameConverter.DoubleStringQuote(database));
                }
                else if (includeTables)
                {
                    bool useSchemaInformation2 = MySqlMetaDataSql.UseSchemaInformation(ConnectionSupport.ServerInformation);
                    string sql = MySqlMetaDataSql.GetTablesSqlText(MetaDataQueryType.Search, ConnectionSupport.ServerInformation, useSchemaInformation2);
                    // The metadata SQL takes either a quoted string literal or a back-quoted
                    // identifier, depending on whether it reads information_schema.
                    tablesSQL = string.Format(sql, useSchemaInformation2 ? nameConverter.DoubleStringQuote(database) : nameConverter.Validate(database, ValidateOptions.WithBackQuotes));
                }
                else
                {
                    string sql = MySqlMetaDataSql.GetViewsSqlText(MetaDataQueryType.Search, ConnectionSupport.ServerInformation);
                    // string.Format ignores any arguments the query text does not reference, so
                    // supplying three is harmless.
                    tablesSQL = string.Format(sql, nameConverter.DoubleStringQuote(database), string.Empty, "''");
                }
            }
            else
            {
                bool useSchemaInformation2 = MySqlMetaDataSql.UseSchemaInformation(ConnectionSupport.ServerInformation);
                string sql = MySqlMetaDataSql.GetTablesSqlText(MetaDataQueryType.Search, ConnectionSupport.ServerInformation, useSchemaInformation2);
                tablesSQL = string.Format(sql, useSchemaInformation2 ? nameConverter.DoubleStringQuote(database) : nameConverter.Validate(database, ValidateOptions.WithBackQuotes));
            }

            // Reading stops early on cancellation, so the caller can receive a partial list.
            QueryHelper.ExecuteReader(ConnectionSupport, tablesSQL, reader =>
            {
                try
                {
                    while (reader.Read() && !admin.CancelRequested)
                    {
                        // With information_schema the name is read from the TABLE_NAME column by
                        // name. Otherwise the first column is read through the MySQL helper.
                        string name = useSchemaInformation ? reader.GetString(reader.GetOrdinal("TABLE_NAME"))
                                          : MySqlDbObjectUtils.GetStringFromReader(reader, 0, ConnectionSupport);
                        string type = useSchemaInformation
                                          ? (includeTables == includeViews) ? reader.GetString(reader.GetOrdinal("object_type"))
                                                : (includeTables ? "Table" : "View")
                                          : "Table";

                        dbObjects.Add(new TableInfo(database, name, type));
                    }
                }
                finally
                {
                    // The reader is closed even when reading throws, before the exception
                    // propagates.
                    reader?.Close();
                }
            }, database);
            return dbObjects;
        }

        /// <summary>
        /// Returns null for a missing reader. SHOW INDEX rows keep the key name in the third column
        /// (index 2). Every other query has the name in the first column, read through the MySQL
        /// helper on servers without information_schema.
        /// </summary>
        private string ReadNameFromReader(IDataReader reader, SearchObjectType searchType)
        {
            if (reader == null)
            {
                return null;
            }

            if (searchType == SearchObjectType.Index)
            {
                return MySqlDbObjectUtils.GetStringFromReader(reader, 2, ConnectionSupport);
            }
            if (!ConnectionSupport.ServerInformation.IsPropertySupported("SupportsInformationSchema"))
            {
                return MySqlDbObjectUtils.GetStringFromReader(reader, 0, ConnectionSupport);
            }

            return reader.GetString(0);
        }

        /// <summary>
        /// Returns null for a missing reader and for search types other than Constraint, Index and
        /// TableViewIS. Constraint types are mapped to result type names; for example, "FOREIGN
        /// KEY" becomes "ForeignKey". Any unlisted constraint_type value is returned unchanged.
        /// </summary>
        private string ReadObjectTypeFromReader(IDataReader reader, SearchObjectType searchType)
        {
            if (reader == null)
            {
                return null;
            }

            string type = null;
            if (searchType == SearchObjectType.Constraint)
            {
                type = reader.GetString(reader.GetOrdinal("constraint_type"));
                if (type == "PRIMARY KEY")
                {
                    type = "Primary";
                }
                else if (type == "CHECK")
                {
                    return "CheckConstraint";
                }
                else if (type == "FOREIGN KEY")
                {
                    type = "ForeignKey";
                }
                else if (type == "UNIQUE")
                {
                    type = "UniqueKey";
                }
            }
            else if (searchType == SearchObjectType.Index)
            {
                type = "Index";
            }
            else if (searchType == SearchObjectType.TableViewIS)
            {
                type = reader.GetString(reader.GetOrdinal("object_type"));
            }

            return type;
        }

        /// <summary>
        /// Runs one describing query and adds every row whose name matches dataSearchPattern.
        /// Matching is case-insensitive unless MatchCase is set. The status bar is updated for each
        /// row, and again with true for each match. Non-fatal errors are swallowed, so one failing
        /// table or type does not stop the rest of the search.
        /// </summary>
        private void SearchObjectsByDescribeInfo(string database, string owner, string nameToSearch, SearchObjectType searchType)
        {
            SearchObjectDescriberInfo objectDescribeInfo = GetSearchObjectInfoList()[searchType];
            try
            {
                // With information_schema support, {0} is the quoted database and {1} the quoted
                // owner, except that Index puts the owner table in {0} because SHOW INDEX takes
                // the table. For example, a Constraint search for table orders in database shop
                // fills {0} with the quoted shop and {1} with the quoted orders. Without that
                // support, only nameToSearch is substituted.
                string query = ConnectionSupport.ServerInformation.IsPropertySupported("SupportsInformationSchema")
                                   ? string.Format(
                                       CultureInfo.InvariantCulture,
                                       objectDescribeInfo.Query,
                                       nameConverter.DoubleStringQuote(searchType == SearchObjectType.Index ? owner : database),
                                       nameConverter.DoubleStringQuote(owner))
                                   : string.Format(CultureInfo.InvariantCulture, objectDescribeInfo.Query, nameToSearch);

                using (IDataReader reader = QueryHelper.ExecuteReader(operation.GetCommand(database), query))
                {
                    // Checked after the query runs so a cancel requested during execution stops
                    // before any rows are read.
                    if (operation.CancelRequested)
                        return;

                    while (reader.Read())
                    {
                        string found = ReadNameFromReader(reader, searchType);
                        operation.StatusBarText(database, found, false);
                        if (IsMatch(found, dataSearchPattern, !FindOptions.MatchCase))
                        {
                            operation.StatusBarText(database, found, true);
                            // A fixed ObjectType wins; otherwise the type is taken from the
                            // current row.
                            var foundType = objectDescribeInfo.ObjectType ?? ReadObjectTypeFromReader(reader, searchType);
                            AddResult(database, owner, objectDescribeInfo.OwnerType, found, foundType);
                            if (operation.CancelRequested)
                                return;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Only errors the connection reports as fatal propagate; all others end this one
                // query quietly.
                if (ConnectionSupport.IsFatalError(ex))
                    throw;
            }
        }

        /// <summary>
        /// Common-mode search. The meaning of owner depends on the type. For Table, View, Index,
        /// Udf and Sequence it is a schema or table name. For Trigger, Procedure, Function, Event
        /// and Package it is SQL condition text, appended after WHERE or AND. The filter is used as
        /// a regular expression, and the matches are handed to FullTextSearch.
        /// </summary>
        private void SearchObjectsByDescribeInfo(string owner, string filter, string objectType)
        {
            if (operation.CancelRequested)
                return;

            IDataReader reader = null;
            string query = null;
            string[] objectName = new string[1];
            string ownerName = string.Empty;
            bool useSchemaInformation = ConnectionSupport.ServerInformation.IsPropertySupported("SupportsInformationSchema");
            // An unrecognised type name throws before any query runs.
            switch (objectType)
            {
                case "Trigger":
                    // An empty owner condition leaves the query unfiltered, listing triggers in
                    // every schema.
                    query = string.Format(CultureInfo.InvariantCulture,
                                          "SELECT event_object_schema, trigger_name FROM information_schema.triggers {0}",
                                          !string.IsNullOrEmpty(owner) ? " WHERE " + owner : string.Empty);
                    break;
                case "Procedure":
                    query = string.Format(CultureInfo.InvariantCulture,
                                          "SELECT routine_schema, routine_name FROM information_schema.routines WHERE routine_type = 'PROCEDURE' {0}",
                                          !string.IsNullOrEmpty(owner) ? " AND " + owner : string.Empty);
                    break;
                case "Function":
                    query = string.Format(CultureInfo.InvariantCulture,
                                          "SELECT routine_schema, routine_name FROM information_schema.routines WHERE routine_type = 'FUNCTION' {0}",
                                          !string.IsNullOrEmpty(owner) ? " AND " + owner : string.Empty);
                    break;
                case "Event":
                    query = string.Format(CultureInfo.InvariantCulture,
                                          "SELECT event_schema, event_name FROM information_schema.events {0} ORDER BY event_name",
                                          !string.IsNullOrEmpty(owner) ? " WHERE " + owner : string.Empty);
                    break;
                case "Table":
                    bool useSchemaInformation2 = MySqlMetaDataSql.UseSchemaInformation(ConnectionSupport.ServerInformation);
                    query = MySqlMetaDataSql.GetTablesSqlText(MetaDataQueryType.Search, ConnectionSupport.ServerInformation, useSchemaInformation2);
                    query = string.Format(query, useSchemaInformation2 ? nameConverter.DoubleStringQuote(owner) : nameConverter.Validate(owner, ValidateOptions.WithBackQuotes));
                    break;
                case "View":
                    if (useSchemaInformation)
                    {
                        query = MySqlMetaDataSql.GetViewsSqlText(MetaDataQueryType.Search, ConnectionSupport.ServerInformation);
                        query = string.Format(CultureInfo.InvariantCulture, query, nameConverter.DoubleStringQuote(owner));
                    }
                    break;
                // Primary and Index share one SHOW INDEX query; the row loop keeps only the
                // PRIMARY key for one and drops it for the other.
                case "Primary":
                case "Index":
                    query = string.Format(CultureInfo.InvariantCulture, "SHOW INDEX FROM {0}", owner);
                    break;
                case "Udf":
                    query = MySqlMetaDataSql.GetUdfsSqlText(MetaDataQueryType.Search);
                    break;
                case "Package":
                    query = string.Format(CultureInfo.InvariantCulture,
                                          "SELECT routine_schema, routine_name FROM information_schema.routines WHERE routine_type = 'PACKAGE' {0}",
                                          !string.IsNullOrEmpty(owner) ? " AND " + owner : string.Empty);
                    break;
                case "Sequence":
                    query = MySqlMetaDataSql.GetSequenceSqlText(MetaDataQueryType.Search, ConnectionSupport.ServerInformation);
                    query = string.Format(CultureInfo.InvariantCulture, query, owner);

                    break;
                default:
                    throw new Exception("Undefined type");
            }

            List<DbObjectInfo> dbObjects = new List<DbObjectInfo>();

            try
            {
                // The command is obtained for the first selected database, or for null when there
                // is none.
                reader = QueryHelper.ExecuteReader(operation.GetCommand(operation.Databases?.FirstOrDefault()), query);
                if (operation.CancelRequested)
                    return;

                while (reader.Read())
                {
                    if (operation.CancelRequested)
                        return;

                    // Name-only results take the name from column 0, or from column 2 for SHOW
                    // INDEX rows. The other types read the owning schema from column 0 and the
                    // name from column 1. Udf rows keep their name in column 0 and have no schema.
                    if (objectType == "Table" ||
                        objectType == "View" ||
                        objectType == "Primary" ||
                        objectType == "Index" ||
                        objectType == "Column" ||
                        objectType == "Sequence")
                    {
                        objectName[0] = objectType == "Index" || objectType == "Primary"
                                            ? MySqlDbObjectUtils.GetStringFromReader(reader, 2, ConnectionSupport)
                                            : (useSchemaInformation ? reader.GetString(0) : MySqlDbObjectUtils.GetStringFromReader(reader, 0, ConnectionSupport));

                        if (objectType == "Index" ||
                            objectType == "Primary")
                        {
                            // For example, SHOW INDEX rows PRIMARY and idx_a produce idx_a for
                            // Index and PRIMARY for Primary.
                            if (objectName[0] == "PRIMARY")
                            {
                                if (objectType == "Index")
                                    continue;
                            }
                            else if (objectType == "Primary")
                                continue;
                        }
                    }
                    else
                    {
                        if (objectType != "Udf")
                        {
                            // ownerName is declared outside the loop, but it is reassigned on
                            // every row except for Udf, where it stays empty so the owner argument
                            // is used.
                            ownerName = objectType == "Column"
                                            ? owner
                                            : (useSchemaInformation ? reader.GetString(0) : MySqlDbObjectUtils.GetStringFromReader(reader, 0, ConnectionSupport));
                        }

                        objectName[0] = !useSchemaInformation && objectType == "Column" ? MySqlDbObjectUtils.GetStringFromReader(reader, 0, ConnectionSupport)
                                            : reader.GetString(objectType == "Column" || objectType == "Udf" ? 0 : 1);
                    }

                    // Matching is always case-insensitive here, whatever MatchCase is set to.
                    if (Regex.Match(objectName[0], filter, RegexOptions.IgnoreCase).Success)
                    {
                        dbObjects.Add(new DbObjectInfo(string.IsNullOrEmpty(ownerName) ? owner : ownerName, string.Empty, objectName[0], objectType, string.Empty, string.Empty, nameConverter));
                    }
                }
            }
            finally
            {
                if (reader != null)
                    reader.Close();
            }

            // Collected matches are passed on in one batch after the reader is closed.
            FullTextSearch(dbObjects);
        }

        /// <summary>
        /// Collects [database, name, type] triples for each owner database, then runs the data
        /// search on each in turn, using the first selected database as context.
        /// </summary>
        private void SearchTablesAndViews()
        {
            ArrayList tables = new ArrayList();

            foreach (string db in OwnerObjects)
            {
                if (FindTypes.Contains("Table"))
                    CollectObjects(tables, db, true, false);

                if (FindTypes.Contains("View"))
                    CollectObjects(tables, db, false, true);
            }

            for (int i = 0; i < tables.Count; i++)
            {
                if (operation.CancelRequested)
                    return;

                string[] table = (string[])tables[i];
                DbObjectInfo dbObject = new DbObjectInfo(table[0], null, table[1], table[2], null, null, nameConverter);
                LookForData(dbObject, operation.Databases?.FirstOrDefault());
            }
        }

        /// <summary>
        /// Accepts exactly one of tables or views. When FindObjects has entries, only objects
        /// listed under this type as "database.name" are kept. For example, FindObjects {"Table":
        /// ["shop.orders"]} collects nothing for View and only orders from shop for Table.
        /// </summary>
        private void CollectObjects(ArrayList objList, string database, bool includeTables, bool includeViews)
        {
            if (includeTables == includeViews)
                throw new ArgumentException("Exactly one of tables or views must be included.");

            string type = includeTables ? "Table" : "View";

            bool hasFilter = false;
            if (FindObjects != null && FindObjects.Count > 0)
            {
                if (!FindObjects.ContainsKey(type))
                    return;

                hasFilter = true;
            }

            foreach (TableInfo obj in GetDBObjects(database, includeTables, includeViews, operation))
            {
                if (operation.CancelRequested)
                    return;

                if (hasFilter)
                {
                    // The key is the plain, unquoted "database.name" form, so it must be compared
                    // against entries stored in the same form.
                    string dbo = string.Format("{0}.{1}", database, obj.Name);

                    if (!FindObjects[type].Contains(dbo))
                        continue;
                }

                objList.Add(new[] { database, obj.Name, type });
            }
        }
        #endregion

        #region Data and metadata on the data
        /// <summary>
        /// Builds a select list from the schema rows, where index selects the column holding each
        /// name. GEOMETRY columns are wrapped in ST_AsText and aliased back to their own name so
        /// their text can be matched. The trailing comma is then removed, so an empty schema table
        /// makes Remove throw ArgumentOutOfRangeException. For example, columns id (INT) and pos
        /// (GEOMETRY) produce "SELECT id,ST_AsText(pos) AS pos FROM t ... LIMIT 500", with the
        /// names back-quoted.
        /// </summary>
        protected override string GetLookForDataQuery(string dbObjectName, DataRowCollection schemaTable, int index, string where)
        {
            StringBuilder allColumns = new StringBuilder();
            // The name converter is resolved from the connection's provider container, separately
            // from the nameConverter used elsewhere in this class.
            var namesConvertor = ServiceManager.GetContainer(ConnectionSupport.Provider).Resolve<ISchemaObjectNameConverter>();
            foreach (DataRow row in schemaTable)
            {
                var providerType = Convert.ToInt32(row["ProviderType"]);
                var column = namesConvertor.Validate(row[index] as string, ValidateOptions.WithBackQuotes);
                // GEOMETRY type
                if (MySqlColumnType.GetTypeName(string.Empty, providerType) == "GEOMETRY")
                {
                    allColumns.Append("ST_AsText(" + column + ") AS " + column + ",");
                }
                else
                {
                    allColumns.Append(column).Append(',');
                }
            }

            allColumns.Remove(allColumns.Length - 1, 1);

            return string.Format("SELECT {0} FROM {1} {2} LIMIT 500", allColumns.ToString(), dbObjectName, where);
        }

        /// <summary>
        /// Returns a condition template in which {0} is the column and {1} the pattern. BLOB types
        /// are cast to char so LIKE compares text, and they are upper-cased when the search ignores
        /// case. GEOMETRY is compared through its ST_AsText form. All other types use the base
        /// condition.
        /// </summary>
        protected override string GetSubCondition(int type)
        {
            string typeName = MySqlColumnType.GetTypeName(string.Empty, type);
            if (typeName == "BLOB" || typeName == "MEDIUMBLOB" || typeName == "LONGBLOB" || typeName == "TINYBLOB")
            {
                string likeName = FindOptions.MatchCase ? "CAST({0} AS char)" : "UPPER(CAST({0} AS char))";
                return likeName + " LIKE '{1}'";
            }
            else if (typeName == "GEOMETRY")
            {
                return "ST_AsText({0}) LIKE '{1}'";
            }
            return base.GetSubCondition(type);
        }

        /// <summary>
        /// Triggers, events and views are excluded from text formatting in addition to whatever the
        /// base rules exclude.
        /// </summary>
        protected override bool CanFormatObjectText(IDbObject dbObject)
        {
            return base.CanFormatObjectText(dbObject) &&
                        dbObject.ObjectType != "Trigger" &&
                        dbObject.ObjectType != "Event" &&
                        dbObject.ObjectType != "View";
        }

        #endregion

        /// <summary>
        /// Immutable listing entry from GetDBObjects. Type is "Table" or "View", taken either from
        /// the query flags or from the object_type column.
        /// </summary>
        private class TableInfo
        {
            public TableInfo(string databaseName, string name, string type)
            {
                DatabaseName = databaseName;
                Name = name;
                Type = type;
            }

            public string DatabaseName { get; }

            public string Name { get; }

            public string Type { get; }
        }
    }
}
