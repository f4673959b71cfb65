using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.DbObjectModels;
using System;
using System.Data;
using Devart.SytaTor;
using Devart.SytaTor.Repository;

namespace PrimaryKeys
{
    /// <summary>
    /// Marks the columns of each table that belong to its primary key.
    /// </summary>
    internal class PrimaryKeyReader : ServerReaderBase
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public PrimaryKeyReader() : base("Primary Key of columns")
		{
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override string GetQuery(string mydb)
		{
			// The schema name is quoted for the string literal before it is formatted into the
			// query text; the ordinal order keeps key columns in declaration order.
			return string.Format("SELECT k.table_name\r\n, k.column_name\r\nFROM information_schema.table_constraints t\r\nJOIN information_schema.key_column_usage k USING(constraint_name, table_schema, table_name)\r\nJOIN information_schema.columns c USING(TABLE_SCHEMA, TABLE_NAME, COLUMN_NAME)\r\nWHERE t.constraint_type='PRIMARY KEY' AND t.table_schema='{0}'\r\nORDER BY  k.table_name, c.ORDINAL_POSITION;", Context.NameConverter.DoubleStringQuote(mydb));
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void Read(IDataReader reader)
		{
			string @string = reader.GetString(reader.GetOrdinal("table_name"));
			string string2 = reader.GetString(reader.GetOrdinal("column_name"));
			// Key columns come in their table order, the columns read before may not (by name): each row is looked
			// up from the start.
			int searchIndex = 0;
			IDbObjectModel dbObjectModel = FindModelByParent(Context.GetCollection(this, DbObjectType.Column | DbObjectType.Table), @string, string2, ref searchIndex);
			// A key column with no matching column model stops the whole read, not just this row.
			if (dbObjectModel == null)
			{
				throw new InvalidOperationException(string.Format("The [{0}] column of [{1}] table was not retrieved from the database.", string2, @string));
			}
			((ColumnModel)dbObjectModel).IsPrimary = true;
		}
	}
}
