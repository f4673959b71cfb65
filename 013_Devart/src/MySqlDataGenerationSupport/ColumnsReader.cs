/*
 * Reads column rows for tables or views from information_schema.columns and attaches each one to
 * its parent by table name. GetQuery fills in the schema and an optional single-table filter, and
 * Read turns each row into a column model.
 */
using System;
using System.Data;
using System.Text;
using Devart.SytaTor;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.MySql;
using Devart.SytaTor.Repository;
using Devart.Shell;
using Devart.SytaTor.Resources;
using Constants = Devart.SytaTor.Common.MySql.Constants;
using Devart.SytaTor.DataGeneration.ConsoleMode;

namespace MySqlDataGenerationSupport
{
internal class ColumnsReader : ColumnsReaderBase
{
public ColumnsReader(IDbObjectModel parent)
: base(parent)
{
}
public ColumnsReader(DbObjectType parentType)
: base(parentType)
{
}
public override string GetQuery(string database)
{
// Rows come sorted by table name, then the column's position in its table, so FindParent can resume its forward scan from
// the last match instead of starting over.
string query = DescribingQueriesTweaker.EnsureCorrectDescribingCollation("SELECT\r\n  c.table_name,\r\n  c.column_name,\r\n  c.column_type,\r\n  c.is_nullable\r\nFROM information_schema.columns c\r\nWHERE\r\n  c.table_schema #if(collation)#COLLATE #collation# #endif# = \'{0}\'{1}\r\nORDER BY\r\n  c.table_name #if(collation)#COLLATE #collation# #endif#\r\n, c.ordinal_position;" , ServerInfo);
string tableFilter;
tableFilter = string.Empty;
// Only a reader bound to one parent model narrows the query. utf8_bin makes the table match
// binary, and therefore case-sensitive. A null parent name becomes an empty string.
if ((parentModel != null))
{
tableFilter = (" AND c.table_name COLLATE utf8_bin = \'" + ((parentModel.Name ?? string.Empty).Replace("'", "''") + "\' "));
}
// Backslashes and single quotes are doubled before embedding, so a schema named a'b is sent as
// 'a''b'.
return string.Format(query, database.Replace("\\", "\\\\").Replace("'", "''"), tableFilter);
}
public override void Read(IDataReader reader)
{
MySqlColumnModel column;
column = new MySqlColumnModel(new ObjectModelName(base.Context.NameConverter, null), ParentLocation);
string tableName = reader.GetString(reader.GetOrdinal("table_name"));
((DbObjectModel)(column)).Name = reader.GetString(reader.GetOrdinal("column_name"));
// The column_type text is parsed into a data type reference. Nullable is then true only for the
// exact text YES.
this.SetDataType(column, reader.GetString(reader.GetOrdinal("column_type")));
((ColumnModel)(column)).Nullable = (reader.GetString(reader.GetOrdinal("is_nullable")) == "YES");
// If no parent table is found, the column is dropped.
this.AttachToParent(column, tableName);
}
}
}
