/*
 * Marks table columns that belong to a primary key, reading the key columns of one schema from
 * information_schema. Read only looks up existing column models, so the columns must be loaded
 * before this retriever runs.
 */
using System;
using System.Data;
using Devart.SytaTor;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjectModels.MySql;

namespace MySqlDocumenter
{
	class PrimaryKeyColumnsRetriever : WaE
	{
		public PrimaryKeyColumnsRetriever() : base(DbObjectType.Column | DbObjectType.Table, "Primary Key of columns")
		{ }

		public override string GetQuery(string schema)
		{
			// The join to columns supplies ORDINAL_POSITION, so each table's key columns arrive in
			// table-definition order rather than key order.
			return string.Format(@"SELECT k.table_name
, k.column_name
FROM information_schema.table_constraints t
JOIN information_schema.key_column_usage k
  ON t.constraint_name = k.constraint_name
    AND t.table_schema #if(collation)#COLLATE #collation# #endif# = k.table_schema #if(collation)#COLLATE #collation# #endif#
    AND t.table_name #if(collation)#COLLATE #collation# #endif# = k.table_name #if(collation)#COLLATE #collation# #endif#
JOIN information_schema.columns c
  ON c.TABLE_SCHEMA #if(collation)#COLLATE #collation# #endif# = k.TABLE_SCHEMA #if(collation)#COLLATE #collation# #endif#
    AND c.TABLE_NAME #if(collation)#COLLATE #collation# #endif# = k.TABLE_NAME #if(collation)#COLLATE #collation# #endif#
    AND c.COLUMN_NAME = k.COLUMN_NAME
WHERE
  t.constraint_type = 'PRIMARY KEY'
  AND t.table_schema #if(collation)#COLLATE #collation# #endif# ='{0}'
ORDER BY
  k.table_name #if(collation)#COLLATE #collation# #endif#
, c.ORDINAL_POSITION;", PmS(schema));
		}

		public override void Read(IDataReader reader)
		{
			string tableName = reader.GetString(reader.GetOrdinal("table_name"));
			string columnName = reader.GetString(reader.GetOrdinal("column_name"));

			IDbObjectModel column = La0(columnName, tableName);

			// A key column with no loaded model stops the load with an InvalidOperationException
			// naming the column and the table.
			if (column == null)
			{
				throw new InvalidOperationException("The [" + columnName + "] column of [" + tableName + "] table was not retrieved from the database.");
			}

			((ColumnModel)column).IsPrimary = true;
		}
	}
}
