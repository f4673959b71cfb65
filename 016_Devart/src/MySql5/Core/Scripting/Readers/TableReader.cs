/*
 * Creates a table model under the database root model for each base table of the schema.
 * BeforeFetch runs one extra query for the AUTO_INCREMENT and AVG_ROW_LENGTH of every table and
 * keeps the results by name in the statistics field. Read then builds each model from the main
 * query row, maps collation and charset through server properties, and attaches those statistics
 * when the table name is found.
 */
namespace MySql5.Core.Scripting.Readers {
    using MySql5.Core.Scripting;
using System;
    using System.Collections.Generic;
    using System.Data;
    using Devart.ComponentModel;
    using Devart.Data.MySql;
    using Devart.SytaTor;
    using Devart.SytaTor.Common;
    using Devart.SytaTor.Common.MySql;
    using Devart.SytaTor.DbObjectModels;
    using Devart.SytaTor.DbObjectModels.MySql;
    using Devart.Shell;
    using Devart.SytaTor.Repository;
    
    internal class TableReader : ServerReaderBase {
        public TableReader() : 
                base("Tables") {
        }
        
        public override string GetQuery(string schemaName) {
            // When the server supports the Sequence property, the query also excludes rows of type
            // SEQUENCE; otherwise the two queries are identical. The inner join on
            // COLLATION_CHARACTER_SET_APPLICABILITY drops any table whose collation has no row
            // there.
            string sqlFormat = ((this.ServerInfo.IsPropertySupported("Sequence") == true) ? DescribingQueriesTweaker.EnsureCorrectDescribingCollation("SELECT\r\n  t.TABLE_NAME as name,\r\n  t.TABLE_COLLATION as collation,\r\n  t.ENGINE,\r\n  t.CREATE_TIME,\r\n  t.UPDATE_TIME,\r\n  t.TABLE_COMMENT as comment,\r\n  ccsa.character_set_name,\r\n  @@sql_mode AS sql_mode\r\nFROM information_schema.TABLES t,\r\n     information_schema.COLLATION_CHARACTER_SET_APPLICABILITY ccsa\r\nWHERE\r\n  ccsa.collation_name = t.table_collation\r\n  AND t.table_schema #if(collation)#COLLATE #collation# #endif# = \u0027{0}\u0027\r\n  AND t.create_options IS NOT NULL\r\n  AND t.table_type != \u0027SEQUENCE\u0027\r\nORDER BY\r\n  t.TABLE_NAME #if(collation)#COLLATE #collation# #endif#;", this.ServerInfo) : DescribingQueriesTweaker.EnsureCorrectDescribingCollation("SELECT\r\n  t.TABLE_NAME as name,\r\n  t.TABLE_COLLATION as collation,\r\n  t.ENGINE,\r\n  t.CREATE_TIME,\r\n  t.UPDATE_TIME,\r\n  t.TABLE_COMMENT as comment,\r\n  ccsa.character_set_name,\r\n  @@sql_mode AS sql_mode\r\nFROM information_schema.TABLES t,\r\n     information_schema.COLLATION_CHARACTER_SET_APPLICABILITY ccsa\r\nWHERE\r\n  ccsa.collation_name = t.table_collation\r\n  AND t.table_schema #if(collation)#COLLATE #collation# #endif# = \u0027{0}\u0027\r\n  AND t.create_options IS NOT NULL\r\nORDER BY\r\n  t.TABLE_NAME #if(collation)#COLLATE #collation# #endif#;", this.ServerInfo));
            // The schema name is inserted as {0} after passing through DoubleStringQuote.
            return string.Format(sqlFormat, this.Context.NameConverter.DoubleStringQuote(schemaName));
        }
        
        /// <summary>
        /// AUTO_INCREMENT and AVG_ROW_LENGTH of the schema's tables by name, which the table query does not select.
        /// </summary>
        private Dictionary<string, object[]> statistics;
        
        public override void BeforeFetch() {
            base.BeforeFetch();
            this.statistics = new Dictionary<string, object[]>();
            using (IDbCommand command = this.Context.ConnectionSupport.CreateCommand()) {
                command.CommandText = DescribingQueriesTweaker.EnsureCorrectDescribingCollation("SELECT t.TABLE_NAME, t.AUTO_INCREMENT, t.AVG_ROW_LENGTH FROM information_schema.TABLES t WHERE t.TABLE_SCHEMA #if(collation)#COLLATE #collation# #endif#= @schema", this.ServerInfo);
                IDbDataParameter parameter = command.CreateParameter();
                parameter.ParameterName = "@schema";
                parameter.Value = this.Context.GetDatabaseName();
                command.Parameters.Add(parameter);
                using (IDataReader reader = command.ExecuteReader()) {
                    while (reader.Read()) {
                        this.statistics[reader.GetString(0)] = new object[] { reader.GetValue(1), reader.GetValue(2) };
                    }
                }
            }
        }
        
        public override void Read(IDataReader reader) {
            string tableName = reader.GetString(reader.GetOrdinal("name"));
            string sqlMode = reader.GetString(reader.GetOrdinal("sql_mode"));
            // The table's columns, keys and partitions come from the readers that follow this one.
            IDbObjectModel database = this.Context.GetRootModel(DbObjectType.Database);
            // The model is named by its Database and Table parts and rooted at the database's UID.
            MySqlTableModel table = new MySqlTableModel(new ObjectModelName(this.Context.NameConverter) { Parts = { { "Database", database.Name }, { "Table", tableName } } }, this.ParentLocation);
            table.RootUID = table.ParentUID = database.UID;
            table.Parent = this.GetReference(database.Name, DbObjectType.Database, DbObjectReferenceType.Default);
            table.Comment = reader.GetString(reader.GetOrdinal("comment"));
            // DateTime.MinValue is the default passed for when a time cannot be read.
            table.CreateDate = reader.GetDefaultOnError("CREATE_TIME", DateTime.MinValue);
            table.ModifyDate = reader.GetDefaultOnError("UPDATE_TIME", DateTime.MinValue);
            // The raw collation is passed through the Utf8Collation server property. The charset
            // is then derived from the result through CharsetByCollation, but only when the result
            // is non-empty.
            table.Collation = ((string)(this.Context.ServerInfo.GetProperty("Utf8Collation", reader.GetString(reader.GetOrdinal("collation")))));
            if (!string.IsNullOrEmpty(table.Collation)) {
                table.Charset = ((string)(this.Context.ServerInfo.GetProperty("CharsetByCollation", table.Collation)));
            }
            table.Engine = reader.GetString(reader.GetOrdinal("engine"));
            object[] values;
            // Tables missing from statistics keep their default values. DBNull maps to null and
            // anything else goes through Convert.ToInt64, so an AUTO_INCREMENT of 42 becomes 42
            // and NULL becomes null.
            if (this.statistics.TryGetValue(tableName, out values)) {
                table.AutoIncrement = values[0] is DBNull ? (long?)null : Convert.ToInt64(values[0]);
                table.AverageRowLength = values[1] is DBNull ? (long?)null : Convert.ToInt64(values[1]);
            }
            this.AddModel(table, null);
        }
    }
}
