namespace MySql5.Core.Scripting.Readers {
    using MySql5.Core.Scripting;
using System;
    using System.Data;
    using Devart.ComponentModel;
    using Devart.Data.MySql;
    using Devart.SytaTor;
    using Devart.SytaTor.Common;
    using Devart.SytaTor.Common.MySql;
    using Devart.SytaTor.DbObjectModels;
    using Devart.SytaTor.DbObjectModels.MySql;
    using Devart.Shell;
    
    /// <summary>
    /// Reads the tables of one schema together with their collation, engine, timestamps and
    /// comment.
    /// </summary>
    internal class TableReader : ObjectFetcher {
        public TableReader() : 
                base("Tables") {
        }
        
        public override string GetQuery(string schemaName) {
            // When sequences are supported, SEQUENCE rows are left out because SequenceReader
            // reads them. Rows with a null create_options are always excluded.
            string sqlFormat = ((SupportsSequences() == true) ? DescribingQueriesTweaker.EnsureCorrectDescribingCollation("SELECT\r\n  t.TABLE_NAME as name,\r\n  t.TABLE_COLLATION as collation,\r\n  t.ENGINE,\r\n  t.CREATE_TIME,\r\n  t.UPDATE_TIME,\r\n  t.TABLE_COMMENT as comment,\r\n  ccsa.character_set_name,\r\n  @@sql_mode AS sql_mode\r\nFROM information_schema.TABLES t,\r\n     information_schema.COLLATION_CHARACTER_SET_APPLICABILITY ccsa\r\nWHERE\r\n  ccsa.collation_name = t.table_collation\r\n  AND t.table_schema #if(collation)#COLLATE #collation# #endif# = \u0027{0}\u0027\r\n  AND t.create_options IS NOT NULL\r\n  AND t.table_type != \u0027SEQUENCE\u0027\r\nORDER BY\r\n  t.TABLE_NAME #if(collation)#COLLATE #collation# #endif#;", this.GetServerProperties()) : DescribingQueriesTweaker.EnsureCorrectDescribingCollation("SELECT\r\n  t.TABLE_NAME as name,\r\n  t.TABLE_COLLATION as collation,\r\n  t.ENGINE,\r\n  t.CREATE_TIME,\r\n  t.UPDATE_TIME,\r\n  t.TABLE_COMMENT as comment,\r\n  ccsa.character_set_name,\r\n  @@sql_mode AS sql_mode\r\nFROM information_schema.TABLES t,\r\n     information_schema.COLLATION_CHARACTER_SET_APPLICABILITY ccsa\r\nWHERE\r\n  ccsa.collation_name = t.table_collation\r\n  AND t.table_schema #if(collation)#COLLATE #collation# #endif# = \u0027{0}\u0027\r\n  AND t.create_options IS NOT NULL\r\nORDER BY\r\n  t.TABLE_NAME #if(collation)#COLLATE #collation# #endif#;", this.GetServerProperties()));
            return string.Format(sqlFormat, this.SchemaNameLiteral(schemaName));
        }
        
        public override void Read(IDataReader reader) {
            string tableName = reader.GetString(reader.GetOrdinal("name"));
            string sqlMode = reader.GetString(reader.GetOrdinal("sql_mode"));
            MySqlTableModel table = ((MySqlTableModel)(this.GetSchemaMember(DbObjectType.Table, this.Context.NameConverter.Build(SchemaObjectNameFormat.WithoutQuotes, this.m_catalogModel.Name, tableName), sqlMode)));
            Argument.VerifyNotNull(table, string.Format("Could not get a table model in the {0}.", "TablesReader"));
            table.Comment = reader.GetString(reader.GetOrdinal("comment"));
            // Creation and update times fall back to DateTime.MinValue when a value cannot be
            // read, for example when UPDATE_TIME is null.
            table.CreateDate = reader.GetDefaultOnError("CREATE_TIME", DateTime.MinValue);
            table.ModifyDate = reader.GetDefaultOnError("UPDATE_TIME", DateTime.MinValue);
            // The collation passes through the server's Utf8Collation property before being
            // stored.
            table.Collation = ((string)(this.Context.ServerInfo.GetProperty("Utf8Collation", reader.GetString(reader.GetOrdinal("collation")))));
            if (!string.IsNullOrEmpty(table.Collation)) {
                // The charset is resolved only for a non-empty collation and is otherwise left
                // unset.
                table.Charset = ((string)(this.Context.ServerInfo.GetProperty("CharsetByCollation", table.Collation)));
            }
            // This must stay set, because ColumnReader calls Engine.Equals and would throw on
            // null.
            table.Engine = reader.GetString(reader.GetOrdinal("engine"));
            this.AddModelToCurrentCollection(table, null);
        }
    }
}
