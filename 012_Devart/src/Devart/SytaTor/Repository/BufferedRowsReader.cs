/*
 * Wraps a DataTable that is already filled in memory as a DbDataReader, so code written against a
 * live reader can consume buffered rows. Every member forwards to one DataTableReader made in the
 * constructor. Only the boolean, char, integer and string getters add conversions of their own.
 * Read and NextResult follow the DataTableReader, so the rows come in table order.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Common;

namespace Devart.SytaTor.Repository
{
	/// <summary>
	/// The rows a reader's query gave, read to the end beforehand, as the server's reader gives them: a one-letter text
	/// (an ENUM('N','Y') flag) is read as a char, 'Y'/'N' or true/false text as a bool (NULL as false), an unsigned number as a signed
	/// one, a NULL text as null (a column's missing default).
	/// </summary>
	internal sealed class BufferedRowsReader : DbDataReader
	{
		/// <summary>
		/// The single cursor over the table. All forwarded members share its current row, so Read
		/// must be called before any getter.
		/// </summary>
		private readonly DataTableReader rows;

		public BufferedRowsReader(DataTable table)
		{
			// CreateDataReader returns a cursor that starts before the first row, as a live reader
			// does.
			rows = table.CreateDataReader();
		}

		public override bool GetBoolean(int ordinal)
		{
			object value = rows.GetValue(ordinal);
			string text = value as string;
			// Non-string values go through Convert.ToBoolean, so 1 gives true and DBNull gives
			// false. Strings are true only for "Y", "1" or "true" in any casing, so "N", "0" and
			// "yes" all give false.
			return text == null ? value != DBNull.Value && Convert.ToBoolean(value) : text == "Y" || text == "1" || string.Equals(text, "true", StringComparison.OrdinalIgnoreCase);
		}

		public override char GetChar(int ordinal)
		{
			string text = rows.GetValue(ordinal) as string;
			// A non-empty text yields its first character, so "Y" gives 'Y'. A null or non-string
			// value falls back to Convert.ToChar on the raw value.
			return string.IsNullOrEmpty(text) ? Convert.ToChar(rows.GetValue(ordinal)) : text[0];
		}

		public override object this[int ordinal]
		{
			get { return rows[ordinal]; }
		}

		public override object this[string name]
		{
			get { return rows[name]; }
		}

		public override int Depth
		{
			get { return rows.Depth; }
		}

		public override int FieldCount
		{
			get { return rows.FieldCount; }
		}

		public override bool HasRows
		{
			get { return rows.HasRows; }
		}

		public override bool IsClosed
		{
			get { return rows.IsClosed; }
		}

		public override int RecordsAffected
		{
			get { return rows.RecordsAffected; }
		}

		public override byte GetByte(int ordinal)
		{
			return rows.GetByte(ordinal);
		}

		public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length)
		{
			return rows.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length);
		}

		public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length)
		{
			return rows.GetChars(ordinal, dataOffset, buffer, bufferOffset, length);
		}

		public override string GetDataTypeName(int ordinal)
		{
			return rows.GetDataTypeName(ordinal);
		}

		public override DateTime GetDateTime(int ordinal)
		{
			return rows.GetDateTime(ordinal);
		}

		public override decimal GetDecimal(int ordinal)
		{
			return rows.GetDecimal(ordinal);
		}

		public override double GetDouble(int ordinal)
		{
			return rows.GetDouble(ordinal);
		}

		public override IEnumerator GetEnumerator()
		{
			return rows.GetEnumerator();
		}

		public override Type GetFieldType(int ordinal)
		{
			return rows.GetFieldType(ordinal);
		}

		public override float GetFloat(int ordinal)
		{
			return rows.GetFloat(ordinal);
		}

		public override Guid GetGuid(int ordinal)
		{
			return rows.GetGuid(ordinal);
		}

		public override short GetInt16(int ordinal)
		{
			// Uses Convert instead of a typed getter, as GetInt32 and GetInt64 below also do. A
			// stored UInt32 7 therefore reads as a signed 7, and a value out of range throws
			// OverflowException.
			return Convert.ToInt16(rows.GetValue(ordinal));
		}

		public override int GetInt32(int ordinal)
		{
			return Convert.ToInt32(rows.GetValue(ordinal));
		}

		public override long GetInt64(int ordinal)
		{
			return Convert.ToInt64(rows.GetValue(ordinal));
		}

		public override string GetName(int ordinal)
		{
			return rows.GetName(ordinal);
		}

		public override int GetOrdinal(string name)
		{
			return rows.GetOrdinal(name);
		}

		public override DataTable GetSchemaTable()
		{
			return rows.GetSchemaTable();
		}

		public override string GetString(int ordinal)
		{
			// DBNull gives null instead of the InvalidCastException that DataTableReader.GetString
			// would throw.
			return rows.IsDBNull(ordinal) ? null : rows.GetString(ordinal);
		}

		public override object GetValue(int ordinal)
		{
			return rows.GetValue(ordinal);
		}

		public override int GetValues(object[] values)
		{
			return rows.GetValues(values);
		}

		public override bool IsDBNull(int ordinal)
		{
			return rows.IsDBNull(ordinal);
		}

		public override bool NextResult()
		{
			return rows.NextResult();
		}

		public override bool Read()
		{
			return rows.Read();
		}
	}
}
