// Stand-in for Devart.Data.MySql.MySqlDataReader (the maker's MySQL provider is not served): reads
// through MySqlConnector.MySqlDataReader; server errors while reading come back as MySqlException.
using System;
using System.Collections;
using System.Data;
using System.Data.Common;

namespace Devart.Data.MySql
{
	public class MySqlDataReader : DbDataReader
	{
		private readonly MySqlConnector.MySqlDataReader inner;

		internal MySqlDataReader(MySqlConnector.MySqlDataReader inner)
		{
			this.inner = inner;
		}

		public override object this[int ordinal]
		{
			get { return GetValue(ordinal); }
		}

		public override object this[string name]
		{
			get { return GetValue(GetOrdinal(name)); }
		}

		public override int Depth
		{
			get { return inner.Depth; }
		}

		public override int FieldCount
		{
			get { return inner.FieldCount; }
		}

		public override bool HasRows
		{
			get { return inner.HasRows; }
		}

		public override bool IsClosed
		{
			get { return inner.IsClosed; }
		}

		public override int RecordsAffected
		{
			get { return inner.RecordsAffected; }
		}

		public override bool Read()
		{
			return MySqlCommand.Run(inner.Read);
		}

		public override bool NextResult()
		{
			return MySqlCommand.Run(inner.NextResult);
		}

		public override void Close()
		{
			inner.Close();
		}

		public override DataTable GetSchemaTable()
		{
			DataTable schema = inner.GetSchemaTable();
			foreach (DataRow row in schema == null ? new DataRow[0] : schema.Select())
			{
				row["DataType"] = FieldType((Type)row["DataType"]);
			}
			return schema;
		}

		public override bool GetBoolean(int ordinal) { return inner.GetBoolean(ordinal); }
		public override byte GetByte(int ordinal) { return inner.GetByte(ordinal); }
		public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) { return inner.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length); }
		public override char GetChar(int ordinal) { return inner.GetChar(ordinal); }
		public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) { return inner.GetChars(ordinal, dataOffset, buffer, bufferOffset, length); }
		public override string GetDataTypeName(int ordinal) { return inner.GetDataTypeName(ordinal); }
		public override DateTime GetDateTime(int ordinal) { return inner.GetDateTime(ordinal); }
		public override decimal GetDecimal(int ordinal) { return inner.GetDecimal(ordinal); }
		public override double GetDouble(int ordinal) { return inner.GetDouble(ordinal); }
		public override Type GetFieldType(int ordinal) { return FieldType(inner.GetFieldType(ordinal)); }
		public override float GetFloat(int ordinal) { return inner.GetFloat(ordinal); }
		public override Guid GetGuid(int ordinal) { return inner.GetGuid(ordinal); }
		public override short GetInt16(int ordinal) { return inner.GetInt16(ordinal); }
		public override int GetInt32(int ordinal) { return inner.GetInt32(ordinal); }
		public override long GetInt64(int ordinal) { return inner.GetInt64(ordinal); }
		public override string GetName(int ordinal) { return inner.GetName(ordinal); }
		public override int GetOrdinal(string name) { return inner.GetOrdinal(name); }
		public override string GetString(int ordinal) { return inner.GetString(ordinal); }
		public override bool IsDBNull(int ordinal) { return inner.IsDBNull(ordinal); }

		public override object GetValue(int ordinal)
		{
			object value = inner.GetValue(ordinal);
			// Dates come from MySqlConnector as its own MySqlDateTime: a valid one is given as DateTime, a zero
			// date as the provider's type.
			if (value is MySqlConnector.MySqlDateTime)
			{
				MySqlConnector.MySqlDateTime date = (MySqlConnector.MySqlDateTime)value;
				return date.IsValidDateTime ? (object)date.GetDateTime() : MySqlDateTime.From(date);
			}
			return value;
		}

		/// <summary>
		/// A date column's type is DateTime, as its valid values are given.
		/// </summary>
		private static Type FieldType(Type type)
		{
			return type == typeof(MySqlConnector.MySqlDateTime) ? typeof(DateTime) : type;
		}

		public override int GetValues(object[] values)
		{
			int count = Math.Min(values.Length, FieldCount);
			for (int i = 0; i < count; i++)
			{
				values[i] = GetValue(i);
			}
			return count;
		}

		public MySqlDateTime GetMySqlDateTime(int ordinal)
		{
			object value = inner.GetValue(ordinal);
			if (value is MySqlConnector.MySqlDateTime)
			{
				return MySqlDateTime.From((MySqlConnector.MySqlDateTime)value);
			}
			return new MySqlDateTime(inner.GetDateTime(ordinal));
		}

		public override IEnumerator GetEnumerator()
		{
			return new DbEnumerator(this, false);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				inner.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
