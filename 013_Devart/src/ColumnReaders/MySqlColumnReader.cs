/*
 * Turns rows of MySQL's information_schema.columns into column models and attaches each model by
 * table name. GetQuery builds the query for one schema, narrowed to a single table when a parent
 * model is set. Read then consumes one result row per call.
 */
using System.Data;
using Devart.SytaTor;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjectModels.MySql;
using MySqlDataGenerationSupport;

namespace ColumnReaders
{
	internal class MySqlColumnReader : ColumnsReaderBase
	{
		/// <summary>
		/// Ordering by table then ordinal position keeps each table's columns together and in their
		/// defined order.
		/// </summary>
		private const string ColumnsQuery = "SELECT c.table_name\r\n, c.column_name\r\n, c.column_type\r\n, c.is_nullable\r\n, c.column_default\r\n, c.extra\r\n, c.column_comment\r\n  FROM information_schema.columns c\r\n  WHERE LOWER(c.table_schema) = LOWER('{0}') {1}\r\n  ORDER BY c.table_name, c.ordinal_position;";

		private const string TableFilter = " AND c.table_name = '{0}' ";

		public MySqlColumnReader(IDbObjectModel c)
			: base(c)
		{
		}

		public MySqlColumnReader(DbObjectType c)
			: base(c)
		{
		}

		/// <summary>
		/// c is the schema name. With schema "shop" and parent "orders", the query filters on
		/// LOWER(c.table_schema) = LOWER('shop') AND c.table_name = 'orders'. Without a parent it
		/// reads every table in the schema.
		/// </summary>
		public override string GetQuery(string c)
		{
			string text = string.Empty;
			if (parentModel != null)
			{
				text = string.Format(TableFilter, EscapeLiteral(parentModel.Name));
			}
			return string.Format(ColumnsQuery, EscapeLiteral(c), text);
		}

		/// <summary>
		/// Doubles backslashes and single quotes so that the value stays inside the quoted SQL
		/// literal. A null value passes through as null.
		/// </summary>
		private static string EscapeLiteral(string value)
		{
			if (value == null)
			{
				return null;
			}
			return value.Replace("\\", "\\\\").Replace("'", "''");
		}

		public override void Read(IDataReader c)
		{
			MySqlColumnModel mySqlColumnModel = new MySqlColumnModel(new ObjectModelName(Context.NameConverter), ParentLocation);
			string parent = c.GetString(c.GetOrdinal("table_name"));
			mySqlColumnModel.Name = c.GetString(c.GetOrdinal("column_name"));
			SetDataType(mySqlColumnModel, c.GetString(c.GetOrdinal("column_type")));
			// Only the exact text YES counts as nullable.
			mySqlColumnModel.Nullable = c.GetString(c.GetOrdinal("is_nullable")) == "YES";
			// A NULL default stays null instead of being read as a string.
			mySqlColumnModel.DefaultValue = c.IsDBNull(c.GetOrdinal("column_default")) ? null : c.GetString(c.GetOrdinal("column_default"));
			ApplyExtraColumnInfo(mySqlColumnModel, c);
			mySqlColumnModel.Description = c.GetString(c.GetOrdinal("column_comment"));
			AttachToParent(mySqlColumnModel, parent);
		}
	}
}
