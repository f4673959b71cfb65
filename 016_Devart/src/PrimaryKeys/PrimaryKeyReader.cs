using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.DbObjectModels;
using System;
using System.Data;
using Devart.SytaTor;

namespace PrimaryKeys
{
    /// <summary>
    /// Marks the columns of each table that belong to its primary key.
    /// </summary>
    internal class PrimaryKeyReader : yn03TniDUJEXEMM4H3.LCu6LOQZBOL8tLmI1Z
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public PrimaryKeyReader() : base(DbObjectType.Column | DbObjectType.Table, "Primary Key of columns")
		{
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override string GetQuery(string mydb)
		{
			// The schema name passes through mwH28t3YCV before it is formatted into the query
			// text; the ordinal order keeps key columns in declaration order.
			return string.Format("SELECT k.table_name\r\n, k.column_name\r\nFROM information_schema.table_constraints t\r\nJOIN information_schema.key_column_usage k USING(constraint_name, table_schema, table_name)\r\nJOIN information_schema.columns c USING(TABLE_SCHEMA, TABLE_NAME, COLUMN_NAME)\r\nWHERE t.constraint_type='PRIMARY KEY' AND t.table_schema='{0}'\r\nORDER BY  k.table_name, c.ORDINAL_POSITION;", mwH28t3YCV(mydb));
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void Read(IDataReader reader)
		{
			string @string = reader.GetString(reader.GetOrdinal("table_name"));
			string string2 = reader.GetString(reader.GetOrdinal("column_name"));
			IDbObjectModel dbObjectModel = this.eOC23EJAoy(string2, @string);
			// A key column with no matching column model stops the whole read, not just this row.
			if (dbObjectModel == null)
			{
				throw new InvalidOperationException(string.Format("The [{0}] column of [{1}] table was not retrieved from the database.", string2, @string));
			}
			((ColumnModel)dbObjectModel).IsPrimary = true;
		}
	}
}
