/*
 * Column reader for MySQL servers with SRID support. Its query also left-joins
 * information_schema.GEOMETRY_COLUMNS to select the SRID of spatial columns, while Read builds
 * models from the same fields as ColumnsReader.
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
internal class ColumnsWithSridReader : ColumnsReaderBase
{
public ColumnsWithSridReader(IDbObjectModel parent)
: base(parent)
{
}
public ColumnsWithSridReader(DbObjectType parentType)
: base(parentType)
{
}
public override string GetQuery(string database)
{
// The join matches on schema, table and column, so each column comes once; the sort order is
// still table name, then the column's position.
string query = DescribingQueriesTweaker.EnsureCorrectDescribingCollation("SELECT\r\n  c.table_name,\r\n  c.column_name,\r\n  c.column_type,\r\n  c.is_nullable,\r\n  gc.SRID\r\nFROM information_schema.columns c\r\n  LEFT OUTER JOIN information_schema.GEOMETRY_COLUMNS gc\r\n    ON c.TABLE_SCHEMA #if(collation)#COLLATE #collation# #endif# = gc.F_TABLE_SCHEMA #if(collation)#COLLATE #collation# #endif#\r\n    AND c.TABLE_NAME #if(collation)#COLLATE #collation# #endif# = gc.F_TABLE_NAME #if(collation)#COLLATE #collation# #endif#\r\n    AND c.COLUMN_NAME #if(collation)#COLLATE #collation# #endif# = gc.F_GEOMETRY_COLUMN #if(collation)#COLLATE #collation# #endif#\r\nWHERE\r\n  c.table_schema #if(collation)#COLLATE #collation# #endif# = \'{0}\'{1}\r\nORDER BY\r\n  c.table_name #if(collation)#COLLATE #collation# #endif#\r\n, c.ordinal_position;" , ServerInfo);
string tableFilter;
tableFilter = string.Empty;
// Only a reader bound to one parent model adds the table filter, compared under utf8_bin so the
// match is binary; otherwise {1} stays empty.
if ((parentModel != null))
{
tableFilter = (" AND c.table_name COLLATE utf8_bin = \'" + ((parentModel.Name ?? string.Empty).Replace("'", "''") + "\' "));
}
// As in ColumnsReader, backslashes and single quotes in the schema name are doubled before it
// replaces {0}.
return string.Format(query, database.Replace("\\", "\\\\").Replace("'", "''"), tableFilter);
}
public override void Read(IDataReader reader)
{
MySqlColumnModel column;
// The model starts with an empty name object and the parent location; its name is set from
// column_name below.
column = new MySqlColumnModel(new ObjectModelName(base.Context.NameConverter, null), ParentLocation);
string tableName = reader.GetString(reader.GetOrdinal("table_name"));
((DbObjectModel)(column)).Name = reader.GetString(reader.GetOrdinal("column_name"));
// column_type goes through the shared parser, and Nullable is true only for the exact text YES.
this.SetDataType(column, reader.GetString(reader.GetOrdinal("column_type")));
((ColumnModel)(column)).Nullable = (reader.GetString(reader.GetOrdinal("is_nullable")) == "YES");
// A column whose table is not found is not added.
this.AttachToParent(column, tableName);
}
}
}
