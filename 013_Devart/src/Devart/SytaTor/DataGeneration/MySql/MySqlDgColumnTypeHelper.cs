using System;
using System.Linq;
using Devart.SytaTor.DbObjects.MySql;
using Devart.SytaTor.DataGeneration.Interfaces;

namespace Devart.SytaTor.DataGeneration.MySql
{
	/// <summary>
	/// The MySQL column-type knowledge the generators and options ask for, from the DgColumnType the writer reads
	/// from information_schema (its NativeType is the MySqlColumnType). MySqlColumnTypeHelper, the fuller copy, waits
	/// for the rest of the object model.
	/// </summary>
	internal class MySqlDgColumnTypeHelper : IDgColumnTypeHelper
	{
		public bool IsUnsigned(DgColumnType columnType)
		{
			return columnType.Unsigned;
		}

		/// <summary>
		/// The declared length of sized string and binary types; -1 (no limit) for TEXT, MEDIUMTEXT and LONGTEXT.
		/// </summary>
		public int GetPreferredMaxSize(DgColumnType columnType)
		{
			switch ((columnType.Name ?? string.Empty).ToUpperInvariant())
			{
				case "TEXT":
				case "MEDIUMTEXT":
				case "LONGTEXT":
					return -1;
				case "TINYBLOB":
				case "TINYTEXT":
					return 255;
				default:
					return columnType.Length > 0 ? columnType.Length : -1;
			}
		}

		public bool IsBlob(DgColumnType columnType)
		{
			return (columnType.Name ?? string.Empty).EndsWith("BLOB", StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// BLOB, BINARY and VARBINARY columns hold bytes.
		/// </summary>
		public bool IsBinary(DgColumnType columnType)
		{
			string name = (columnType.Name ?? string.Empty).ToUpperInvariant();
			return IsBlob(columnType) || name == "BINARY" || name == "VARBINARY";
		}

		public bool IsInteger(DgColumnType columnType)
		{
			return Is(columnType, "TINYINT", "SMALLINT", "MEDIUMINT", "INT", "INTEGER", "BIGINT", "YEAR", "BOOL", "BIT");
		}

		public bool IsFloat(DgColumnType columnType)
		{
			return Is(columnType, "FLOAT", "DOUBLE", "REAL");
		}

		public bool IsNumeric(DgColumnType columnType)
		{
			return Is(columnType, "DECIMAL", "NUMERIC", "DEC", "FIXED");
		}

		/// <summary>
		/// DATE, DATETIME, TIMESTAMP and TIME.
		/// </summary>
		public bool IsDateTime(DgColumnType columnType)
		{
			return Is(columnType, "DATE", "DATETIME", "TIMESTAMP", "TIME");
		}

		/// <summary>
		/// MySQL has no type with a time-zone offset.
		/// </summary>
		public bool IsDateTimeOffset(DgColumnType columnType)
		{
			return false;
		}

		private static bool Is(DgColumnType columnType, params string[] names)
		{
			return names.Contains((columnType.Name ?? string.Empty).ToUpperInvariant());
		}

		/// <summary>
		/// The members of an ENUM or SET column, as the alternatives of a default pattern.
		/// </summary>
		public string[] GetValueList(DgColumnType columnType)
		{
			return GetEnumValues(columnType);
		}

		/// <summary>
		/// The members of an ENUM or SET column, from its MySqlColumnType.
		/// </summary>
		public string[] GetEnumValues(DgColumnType columnType)
		{
			if (string.Equals(columnType.Name, "ENUM", StringComparison.OrdinalIgnoreCase) || string.Equals(columnType.Name, "SET", StringComparison.OrdinalIgnoreCase))
				return ((MySqlColumnType)columnType.NativeType).Values.ToArray();
			throw new InvalidOperationException("The type of column is not ENUM or SET.");
		}
	}
}
