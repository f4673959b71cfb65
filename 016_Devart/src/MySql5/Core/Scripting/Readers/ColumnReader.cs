/*
 * Fills column models that already exist on table models, using rows from
 * information_schema.columns. GetQuery chooses among four queries by whether the server supports
 * geometry columns with SRID and generation expressions, resolves their collation markers, and
 * formats in the schema and BASE TABLE. Read finds the table and column named by each row, applies
 * the shared attributes, then sets collation, SRID and invisibility. For COLUMNSTORE tables it
 * also sets auto-increment, parsed from the column description. The regex for that parse is built
 * once per reader and kept in a field.
 */
namespace MySql5.Core.Scripting.Readers {
    using MySql5.Core.Scripting;
using System;
    using System.Data;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;
    using Devart.ComponentModel;
    using Devart.SytaTor;
    using Devart.SytaTor.Common;
    using Devart.SytaTor.Common.MySql;
    using Devart.SytaTor.DbObjectModels;
    using Devart.SytaTor.DbObjectModels.MySql;
    using Devart.Shell;
    
    internal class ColumnReader : GatheredAttributeFetcher {
        /// <summary>
        /// Built on first use by Read and reused for every later COLUMNSTORE row.
        /// </summary>
        private Regex m_autoIncrementRegex;
        
        public ColumnReader(DbObjectType type) : 
                base(type) {
        }
        
        public override string GetQuery(string schemaName) {
            // Branches are tried in order. With geometry, SRID and computed-expression support,
            // the first query selects both generation_expression and SRID; geometry and SRID alone
            // give the second; computed expressions alone give the third, which adds
            // generation_expression without SRID; otherwise the fourth selects only the base
            // columns. All four join information_schema.Tables, so only rows with a non-null
            // create_options and the requested table type are kept.
            string sqlFormat;
            if ((this.SupportsGeometryColumns() 
                        && this.Context.ServerInfo.IsPropertySupported("SupportsComputeExpressionFromIS") 
                        && this.GetServerProperties().IsPropertySupported("SupportsSrid"))) {
                sqlFormat = DescribingQueriesTweaker.EnsureCorrectDescribingCollation("SELECT c.table_name\r\n, c.column_name\r\n, c.column_type\r\n, c.COLLATION_NAME\r\n, c.CHARACTER_SET_NAME\r\n, c.is_nullable\r\n, c.column_default\r\n, c.column_key\r\n, c.extra\r\n, c.column_comment\r\n, c.generation_expression\r\n, gc.SRID\r\nFROM information_schema.columns c\r\nLEFT OUTER JOIN information_schema.GEOMETRY_COLUMNS gc\r\n  ON (c.TABLE_SCHEMA #if(collation)#COLLATE #collation# #endif# = gc.F_TABLE_SCHEMA #if(collation)#COLLATE #collation# #endif#\r\n    AND c.table_name #if(collation)#COLLATE #collation# #endif# = gc.F_TABLE_NAME #if(collation)#COLLATE #collation# #endif#\r\n    AND c.column_name = gc.G_GEOMETRY_COLUMN)\r\nLEFT JOIN information_schema.Tables ts\r\n  ON (c.table_name #if(collation)#COLLATE #collation# #endif# = ts.table_name #if(collation)#COLLATE #collation# #endif#\r\n    AND c.table_schema #if(collation)#COLLATE #collation# #endif# = ts.table_schema #if(collation)#COLLATE #collation# #endif#)\r\nWHERE\r\n  c.table_schema #if(collation)#COLLATE #collation# #endif# = \u0027{0}\u0027\r\n  AND ts.TABLE_TYPE = \u0027{1}\u0027\r\n  AND ts.create_options IS NOT NULL\r\nORDER BY\r\n  c.table_name #if(collation)#COLLATE #collation# #endif#\r\n, c.ORDINAL_POSITION;", this.GetServerProperties());
            }
            else if ((this.SupportsGeometryColumns() 
                        && this.GetServerProperties().IsPropertySupported("SupportsSrid"))) {
                sqlFormat = DescribingQueriesTweaker.EnsureCorrectDescribingCollation("SELECT c.table_name\r\n, c.column_name\r\n, c.column_type\r\n, c.COLLATION_NAME\r\n, c.CHARACTER_SET_NAME\r\n, c.is_nullable\r\n, c.column_default\r\n, c.column_key\r\n, c.extra\r\n, c.column_comment\r\n, gc.SRID\r\nFROM information_schema.columns c\r\nLEFT OUTER JOIN information_schema.GEOMETRY_COLUMNS gc\r\n  ON (c.table_name #if(collation)#COLLATE #collation# #endif# = gc.F_TABLE_NAME #if(collation)#COLLATE #collation# #endif#\r\n    AND c.column_name = gc.G_GEOMETRY_COLUMN #if(collation)#COLLATE #collation# #endif#)\r\nLEFT JOIN information_schema.Tables ts\r\n  ON (c.table_name #if(collation)#COLLATE #collation# #endif# = ts.table_name #if(collation)#COLLATE #collation# #endif#\r\n    AND c.table_schema #if(collation)#COLLATE #collation# #endif# = ts.table_schema #if(collation)#COLLATE #collation# #endif#)\r\nWHERE\r\n  c.table_schema #if(collation)#COLLATE #collation# #endif# = \u0027{0}\u0027\r\n  AND ts.TABLE_TYPE = \u0027{1}\u0027\r\n  AND ts.create_options IS NOT NULL\r\nORDER BY\r\n  c.table_name #if(collation)#COLLATE #collation# #endif#\r\n, c.ORDINAL_POSITION;", this.GetServerProperties());
            }
            else if (this.Context.ServerInfo.IsPropertySupported("SupportsComputeExpressionFromIS")) {
                sqlFormat = DescribingQueriesTweaker.EnsureCorrectDescribingCollation("SELECT c.table_name\r\n, c.column_name\r\n, c.column_type\r\n, c.COLLATION_NAME\r\n, c.CHARACTER_SET_NAME\r\n, c.is_nullable\r\n, c.column_default\r\n, c.column_key\r\n, c.extra\r\n, c.column_comment\r\n, c.generation_expression\r\nFROM information_schema.columns c\r\nLEFT JOIN information_schema.Tables ts\r\n  ON (c.table_name #if(collation)#COLLATE #collation# #endif# = ts.table_name #if(collation)#COLLATE #collation# #endif#\r\n    AND c.table_schema #if(collation)#COLLATE #collation# #endif# = ts.table_schema #if(collation)#COLLATE #collation# #endif#)\r\nWHERE\r\n  c.table_schema #if(collation)#COLLATE #collation# #endif# = \u0027{0}\u0027\r\n  AND ts.TABLE_TYPE = \u0027{1}\u0027\r\n  AND ts.create_options IS NOT NULL\r\nORDER BY\r\n  c.table_name #if(collation)#COLLATE #collation# #endif#\r\n, c.ORDINAL_POSITION;", this.GetServerProperties());
            }
            else {
                sqlFormat = DescribingQueriesTweaker.EnsureCorrectDescribingCollation("SELECT c.table_name\r\n, c.column_name\r\n, c.column_type\r\n, c.COLLATION_NAME\r\n, c.CHARACTER_SET_NAME\r\n, c.is_nullable\r\n, c.column_default\r\n, c.column_key\r\n, c.extra\r\n, c.column_comment\r\nFROM information_schema.columns c\r\nLEFT JOIN information_schema.Tables ts\r\n  ON (c.table_name #if(collation)#COLLATE #collation# #endif# = ts.table_name #if(collation)#COLLATE #collation# #endif#\r\n    AND c.table_schema #if(collation)#COLLATE #collation# #endif# = ts.table_schema #if(collation)#COLLATE #collation# #endif#)\r\nWHERE\r\n  c.table_schema #if(collation)#COLLATE #collation# #endif# = \u0027{0}\u0027\r\n  AND ts.TABLE_TYPE = \u0027{1}\u0027\r\n  AND ts.create_options IS NOT NULL\r\nORDER BY\r\n  c.table_name #if(collation)#COLLATE #collation# #endif#\r\n, c.ORDINAL_POSITION;", this.GetServerProperties());
            }
            // {0} is the schema literal and {1} the table type, so only BASE TABLE columns are
            // returned, ordered by table and then by ordinal position.
            return string.Format(sqlFormat, this.SchemaNameLiteral(schemaName), "BASE TABLE");
        }
        
        public override void Read(IDataReader reader) {
            int columnNameOrdinalPosition = reader.GetOrdinal("table_name");
            string tableName = reader.GetString(columnNameOrdinalPosition);
            int columnNameOrdinalPosition2 = reader.GetOrdinal("column_name");
            string columnName = reader.GetString(columnNameOrdinalPosition2);
            MySqlTableModel table = ((MySqlTableModel)(this.GetTable(tableName)));
            // Column names are matched case-insensitively. First throws InvalidOperationException
            // when the table has no such column, so the table model must already hold every column
            // this query returns.
            MySqlColumnModel column = ((MySqlColumnModel)(table.Columns.First<IColumnModel>(clm => string.Equals(clm.Name, columnName, StringComparison.InvariantCultureIgnoreCase))));
            this.ReadCommon(column, reader);
            // For COLUMNSTORE tables, IsAutoIncrement is derived from column.Description rather
            // than from the extra column.
            if (table.Engine.Equals("COLUMNSTORE", StringComparison.InvariantCultureIgnoreCase)) {
                if ((this.m_autoIncrementRegex == null)) {
                    // The pattern assembled here is
                    // (^|;)\s*\bautoincrement\b\s*(=\s*[0-9]+\s*)?(;|$), matched
                    // case-insensitively, so the keyword must stand as its own semicolon-separated
                    // item, optionally followed by =digits. For example, a;AUTOINCREMENT = 10;b
                    // and autoincrement both match, while autoincrement=x and noautoincrement do
                    // not.
                    string prefix = "(^|;)";
                    string ss = "\\s*";
                    string valueMatcher = ((ss +  "[0-9]+"
                                + ss));
                    string suffix = "(;|$)";
                    string autoincrementMatcher = ((((prefix + ss)
                                    + ("\\bautoincrement\\b" + ss))
                                    + ("(=" + (valueMatcher + ")?")))
                                    + suffix);
                    this.m_autoIncrementRegex = new Regex(autoincrementMatcher, (RegexOptions.IgnoreCase | RegexOptions.Compiled));
                }
                // A null or empty description yields false without running the regex.
                column.IsAutoIncrement = (!string.IsNullOrEmpty(column.Description) && this.m_autoIncrementRegex.IsMatch(column.Description));
            }
            column.Collation = reader.GetString(reader.GetOrdinal("COLLATION_NAME"));
            // Only the first two queries select SRID, so this check must stay in step with the
            // branch GetQuery chose; asking GetOrdinal for an absent column fails.
            if ((this.SupportsGeometryColumns() 
                        && this.Context.ServerInfo.IsPropertySupported("SupportsSrid"))) {
                int sridOrdinalPosition = reader.GetOrdinal("SRID");
                uint tmp;
                // Unparseable or negative values become 0, so a value of 1000 is stored as 1000
                // and an empty string as 0.
                column.Srid = (uint.TryParse(reader.GetString(sridOrdinalPosition), out tmp) ? tmp : 0);
            }
            string extra = reader.GetString(reader.GetOrdinal("extra"));
            // This is a case-insensitive substring test, so extra values such as INVISIBLE or
            // DEFAULT_GENERATED INVISIBLE both set Invisible.
            column.Invisible = extra.Contains("invisible", StringComparison.InvariantCultureIgnoreCase);
        }
    }
}
