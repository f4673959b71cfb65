/*
 * Answers data-generation questions about MySQL column types for a generic generator: type text,
 * ENUM/SET members, size limits, value ranges, step sizes, display masks and which
 * value-arithmetic object fits each type. Most methods either cast the column type's NativeType to
 * DbColumnType or MySqlColumnType and read its flags, or switch on the type name. Several answers
 * build on each other: GetPrecision reads the maximum from GetMinMaxValues, and GetDataAlgebra and
 * GetColumnTypeMask go through the Is* predicates. The class holds no state, and only
 * GetMaxValueInDbForColumn touches the database, with one scalar query over the settings'
 * connection.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using Devart.SytaTor;
using Devart.SytaTor.DataGeneration;
using Devart.SytaTor.DataGeneration.Enums;
using Devart.SytaTor.DataGeneration.Extentions;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DbObjects;
using Devart.SytaTor.DbObjects.MySql;
using Devart.SytaTor.Utils;
using Devart.Shell;
using Devart.Shell.Common;
namespace MySqlDataGeneration
{
	internal class MySqlColumnTypeHelper : IDgColumnTypeHelper
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public string GetTypeString(DgColumnType c)
		{
			MySqlColumnType mySqlColumnType = (MySqlColumnType)c.NativeType;
			// Spatial columns with a positive RefSystemId get the id appended, so a reference
			// system id of 7 yields the base type text followed by " SRID=7". A zero or negative
			// id, or any non-spatial type, returns the base text unchanged.
			if (mySqlColumnType.IsSpatial)
			{
				MySqlColumn mySqlColumn = (MySqlColumn)mySqlColumnType.Column;
				if (mySqlColumn.RefSystemId > 0)
				{
					return mySqlColumnType.GetTypeString() + string.Format(" SRID={0}", mySqlColumn.RefSystemId);
				}
			}
			return mySqlColumnType.GetTypeString();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public string[] GetEnumValues(DgColumnType c)
		{
			// The name check ignores case, so "enum" and "Set" also pass. Any other type throws
			// rather than returning an empty array.
			if (string.Equals(c.Name, "ENUM", StringComparison.OrdinalIgnoreCase) || string.Equals(c.Name, "SET", StringComparison.OrdinalIgnoreCase))
			{
				return ((MySqlColumnType)c.NativeType).Values.ToArray<string>();
			}
			throw new InvalidOperationException("The type of column is not ENUM or SET.");
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public int GetPreferredMaxSize(DgColumnType c)
		{
			// A C# string switch is exact and case-sensitive, so a lower-case name falls to the
			// default of -1. The -1 is shared by the TEXT family and by every unlisted name.
			switch (c.Name)
			{
				case "TEXT":
				case "MEDIUMTEXT":
				case "LONGTEXT":
					return -1;
				case "CHAR":
				case "NCHAR":
				case "VARCHAR":
				case "NVARCHAR":
				case "BINARY":
				case "VARBINARY":
				case "MEDIUMBLOB":
				case "LONGBLOB":
				case "BLOB":
					// Character and binary types, including MEDIUMBLOB, LONGBLOB and BLOB, report
					// the column's own declared length instead of a fixed number.
					return c.Length;
				case "TINYBLOB":
				case "TINYTEXT":
					return 255;
				case "DECIMAL":
					return 18;
				case "INT":
					return 10;
				case "SMALLINT":
					return 5;
				case "MEDIUMINT":
					return 7;
				case "BIGINT":
					return 18;
				case "BOOL":
					return 1;
				case "TINYINT":
					return 3;
				case "DOUBLE":
					return 15;
				case "FLOAT":
					return 12;
				default:
					return -1;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool IsEmptyStringSupported(DgColumnType c)
		{
			// IsXml always returns false here, so this reduces to the string or text check.
			return this.IsString(c) || this.IsText(c) || this.IsXml(c);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool IsInteger(DgColumnType c)
		{
			return ((DbColumnType)c.NativeType).IsInteger;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool IsFloat(DgColumnType c)
		{
			return ((DbColumnType)c.NativeType).IsFloat;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool IsNumeric(DgColumnType c)
		{
			return ((DbColumnType)c.NativeType).IsNumeric;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool IsDateTimeOffset(DgColumnType c)
		{
			return ((DbColumnType)c.NativeType).IsDateTimeOffset;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool IsDateTime(DgColumnType c)
		{
			return ((DbColumnType)c.NativeType).IsDateTime;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool IsString(DgColumnType c)
		{
			return ((DbColumnType)c.NativeType).IsString;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool IsText(DgColumnType c)
		{
			return ((DbColumnType)c.NativeType).IsText;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool IsBinary(DgColumnType c)
		{
			// A text column also counts as binary when its owning MySqlColumn carries the binary
			// flag. The as-cast plus null check keeps a column of another class from throwing.
			bool isBinary = ((DbColumnType)c.NativeType).IsBinary;
			MySqlColumn mySqlColumn;
			return isBinary || this.IsText(c) && (mySqlColumn = ((MySqlColumnType)c.NativeType).Column as MySqlColumn) != null && mySqlColumn.IsBinary;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool IsBlob(DgColumnType c)
		{
			return ((DbColumnType)c.NativeType).IsBlob;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool IsTimeSpan(DgColumnType c)
		{
			return ((DbColumnType)c.NativeType).IsTimeSpan;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ValueDistributionMode CheckDefaultValueDistributionMode(DgColumnType c, ValueDistributionMode distributionMode)
		{
			// Passes the requested mode back unchanged, so MySQL never overrides the caller's
			// distribution choice.
			return distributionMode;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool IsXml(DgColumnType c)
		{
			return false;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool IsUnsigned(DgColumnType c)
		{
			// Unlike the other predicates, this casts to MySqlColumnType, so a NativeType of
			// another class throws InvalidCastException.
			return ((MySqlColumnType)c.NativeType).IsUnsigned;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public string GetColumnDefaultValue(DgColumn c)
		{
			// Only ENUM and SET defaults are unquoted. Trim strips every leading and trailing
			// single quote, so 'red' becomes red. Null or empty defaults and defaults of other
			// types are returned as stored.
			if (string.Equals("ENUM", c.DataType.Name, StringComparison.OrdinalIgnoreCase) || string.Equals("SET", c.DataType.Name, StringComparison.OrdinalIgnoreCase))
			{
				if (!string.IsNullOrEmpty(c.DefaultValue))
				{
					return c.DefaultValue.Trim(new char[] { '\'' });
				}
			}
			return c.DefaultValue;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public Tuple<object, object> GetMinMaxValues(DgColumnType c)
		{
			switch (c.Name)
			{
				case "DECIMAL":
				case "DEC":
				case "FIXED":
				case "NUMERIC":
				{
					// Precision and Scale are read with .Value, so a decimal type without both set
					// throws InvalidOperationException.
					int precision = c.Precision.Value;
					int scale = c.Scale.Value;
					// When every digit is fractional, for example DECIMAL(2,2), the range is fixed
					// at -1 to 1 instead of calling MathHelper.
					decimal min = precision == scale ? -1M : MathHelper.GetMinDecimal(false, precision, scale);
					decimal max = precision == scale ? 1M : MathHelper.GetMaxDecimal(precision, scale);
					return new Tuple<object, object>(min, max);
				}
				case "INT":
				case "INTEGER":
					if (this.IsUnsigned(c))
					{
						// Bounds are boxed as the CLR type matching the signedness: uint or int
						// here, and ulong/long and ushort/short below. Callers must unbox with the
						// same type. MEDIUMINT has no 24-bit CLR type, so both of its bounds stay
						// int.
						return new Tuple<object, object>(0U, uint.MaxValue);
					}
					return new Tuple<object, object>(int.MinValue, int.MaxValue);
				case "MEDIUMINT":
					if (this.IsUnsigned(c))
					{
						return new Tuple<object, object>(0, 16777215);
					}
					return new Tuple<object, object>(-8388608, 8388607);
				case "BIGINT":
					if (this.IsUnsigned(c))
					{
						return new Tuple<object, object>(0UL, ulong.MaxValue);
					}
					return new Tuple<object, object>(long.MinValue, long.MaxValue);
				case "SMALLINT":
					if (this.IsUnsigned(c))
					{
						return new Tuple<object, object>((ushort)0, (ushort)65535);
					}
					return new Tuple<object, object>((short)-32768, (short)32767);
				case "TINYINT":
					// TINYINT with precision 1 is treated as a 0–1 flag range, boxed as byte or
					// sbyte depending on signedness.
					if (c.Precision == 1)
					{
						if (this.IsUnsigned(c))
						{
							return new Tuple<object, object>((byte)0, (byte)1);
						}
						return new Tuple<object, object>((sbyte)0, (sbyte)1);
					}
					if (this.IsUnsigned(c))
					{
						return new Tuple<object, object>((byte)0, (byte)255);
					}
					return new Tuple<object, object>((sbyte)-128, (sbyte)127);
				case "DOUBLE":
				{
					// DOUBLE and FLOAT ranges come from fixed MathHelper precision/scale pairs
					// (12,2 and 7,0), not from the column's own precision or scale.
					double min2 = Convert.ToDouble(MathHelper.GetMinDecimal(false, 12, 2));
					double max2 = Convert.ToDouble(MathHelper.GetMaxDecimal(12, 2));
					return new Tuple<object, object>(min2, max2);
				}
				case "FLOAT":
				{
					float min = Convert.ToSingle(MathHelper.GetMinDecimal(false, 7, 0));
					float max = Convert.ToSingle(MathHelper.GetMaxDecimal(7, 0));
					return new Tuple<object, object>(min, max);
				}
				case "BIT":
				{
					// Builds an all-ones mask one bit per declared bit. For precision 3 the loop
					// runs for i=1 and i=2, giving 1, 3, 7, so the range is 0 to 7. Precision 1,
					// or no precision at all, leaves the maximum at 1.
					long num3 = 1L;
					if (c.Precision.HasValue)
					{
						int bits = c.Precision.Value;
						// Sixty-four ones would shift into the sign bit and make the long -1.
						// Capping at 63 gives long.MaxValue as the maximum.
						if (bits == 64)
						{
							bits--;
						}
						for (int i = 1; i < bits; i++)
						{
							num3 = (num3 << 1) | 1L;
						}
					}
					return new Tuple<object, object>(0, num3);
				}
				case "DATE":
					return new Tuple<object, object>(new DateTime(1000, 1, 1), new DateTime(9999, 12, 31));
				case "DATETIME":
					return new Tuple<object, object>(new DateTime(1000, 1, 1), new DateTime(9999, 12, 31, 23, 59, 59, 999));
				case "TIMESTAMP":
					return new Tuple<object, object>(new DateTime(1971, 1, 1), new DateTime(2038, 1, 19, 3, 14, 7, 999));
				case "YEAR":
					// A YEAR column with length 2 uses 0–99. Any other length uses 1901–2155, and
					// both are boxed as short.
					if (c.Length == 2)
					{
						return new Tuple<object, object>((short)0, (short)99);
					}
					return new Tuple<object, object>((short)1901, (short)2155);
				case "TIME":
				{
					// The top of the range is 23:59:59 plus a fraction. Precision 0, 1 or 2 gives
					// 0, 9 or 99 milliseconds, and any other precision, or none, keeps 999.
					int milliseconds = 999;
					if (c.Precision.HasValue)
					{
						switch (c.Precision.Value)
						{
							case 0:
								milliseconds = 0;
								break;
							case 1:
								milliseconds = 9;
								break;
							case 2:
								milliseconds = 99;
								break;
						}
					}
					return new Tuple<object, object>(new TimeSpan(0, 0, 0), new TimeSpan(0, 23, 59, 59, milliseconds));
				}
				default:
					// Unlisted names get a pair of nulls instead of an exception.
					return new Tuple<object, object>(null, null);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public object GetIncrement(DgColumnType c)
		{
			// Each step is boxed in a type meant to combine with that name's range. BIGINT returns
			// ulong or long, YEAR returns short, and the other integer and BIT names return int.
			switch (c.Name)
			{
				case "INT":
				case "INTEGER":
				case "SMALLINT":
				case "MEDIUMINT":
				case "TINYINT":
				case "BIT":
					return 1;
				case "BIGINT":
					if (this.IsUnsigned(c))
					{
						return 1UL;
					}
					return 1L;
				case "DECIMAL":
				case "DEC":
				case "FIXED":
				case "NUMERIC":
					if (c.Scale.HasValue && c.Scale.Value != 0)
					{
						// The step is one unit in the last scale digit. Scale 2 gives 1 / 100 =
						// 0.01M. A missing or zero scale gives 1.
						return 1M / (decimal)Math.Pow(10.0, (double)c.Scale.Value);
					}
					return 1M;
				case "DOUBLE":
					if (c.Scale.HasValue && c.Scale.Value != 0)
					{
						return 1.0 / Math.Pow(10.0, (double)c.Scale.Value);
					}
					return 1.0;
				case "FLOAT":
					if (c.Scale.HasValue && c.Scale.Value != 0)
					{
						return 1F / (float)Math.Pow(10.0, (double)c.Scale.Value);
					}
					return 1F;
				case "DATE":
					return new TimeSpan(1, 0, 0, 0);
				case "DATETIME":
				case "TIME":
				case "TIMESTAMP":
					// A missing precision or precision 0 steps by a second. Precision 1 steps by
					// 100 ms, precision 2 by 10 ms, and precision 3 or more by 1 ms.
					if (c.Precision == null)
					{
						return new TimeSpan(0, 0, 0, 1, 0);
					}
					switch (c.Precision.Value)
					{
						case 0:
							return new TimeSpan(0, 0, 0, 1, 0);
						case 1:
							return new TimeSpan(0, 0, 0, 0, 100);
						case 2:
							return new TimeSpan(0, 0, 0, 0, 10);
						default:
							return new TimeSpan(0, 0, 0, 0, 1);
					}
				case "YEAR":
					return (short)1;
				default:
					// Unlike GetMinMaxValues, an unlisted name here throws instead of returning a
					// neutral value.
					throw new Exception(string.Format("not implemented increment for type {0}", c.Name));
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public int GetPrecision(DgColumnType c)
		{
			switch (c.Name)
			{
				case "INT":
				case "BIGINT":
				case "SMALLINT":
				case "TINYINT":
				case "MEDIUMINT":
				case "BIT":
					return 0;
				case "DECIMAL":
				case "NUMERIC":
				case "DEC":
				case "FIXED":
				case "DOUBLE":
				case "FLOAT":
					// Fractional digits are read from the maximum that GetMinMaxValues produces,
					// so changing those ranges also changes this result.
					return MathHelper.GetPrecisionAfterFloatPoint(this.GetMinMaxValues(c).Item2);
				case "DATE":
				case "YEAR":
					return 0;
				case "DATETIME":
				case "TIMESTAMP":
				case "TIME":
					// Temporal types report their declared fractional precision, or 0 if none is
					// set.
					if (!c.Precision.HasValue)
					{
						return 0;
					}
					return c.Precision.Value;
				default:
					return 0;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool IsLogical(DgColumnType c)
		{
			return c.Name== "BOOL" || c.Name== "BOOLEAN";
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public IDgDataAlgebra GetDataAlgebra(DgColumnType c)
		{
			// YEAR joins the numeric group despite being temporal. BOOL is excluded even if its
			// native type reports integer. The order matters, because the first matching test
			// decides the algebra, and null means no arithmetic is available.
			if ((this.IsInteger(c) || this.IsNumeric(c) || this.IsFloat(c) || c.Name== "YEAR") && c.Name != "BOOL")
			{
				return new NumericDataAlgebra();
			}
			if (this.IsTimeSpan(c))
			{
				return new TimeSpanDataAlgebra();
			}
			if (this.IsDateTimeOffset(c))
			{
				return new DateTimeOffsetDataAlgebra();
			}
			if (this.IsDateTime(c))
			{
				return new DateTimeDataAlgebra();
			}
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public string GetColumnTypeMask(DgColumnType c)
		{
			if (this.IsInteger(c))
			{
				return string.Empty;
			}
			if (this.IsFloat(c) || this.IsNumeric(c))
			{
				// A missing precision or scale, or the value -1 in either, falls back to the
				// general "G" format.
				if (!c.Scale.HasValue || c.Scale.Value == -1 || !c.Precision.HasValue || c.Precision.Value == -1)
				{
					return "G";
				}
				int scale = c.Scale.Value;
				int precision = c.Precision.Value;
				// A scale of 0 or less, or a scale above the precision, gives only integer digits:
				// precision 5 gives "#####".
				if (scale <= 0 || scale > precision)
				{
					return new string('#', precision);
				}
				StringBuilder stringBuilder = new StringBuilder();
				// The integer part has precision minus scale digits: DECIMAL(5,2) gives "###.##".
				// When all digits are fractional, as in (3,3), a single "0" keeps a leading zero:
				// "0.###".
				int num4 = precision - scale;
				if (num4 == 0)
				{
					stringBuilder.Append('0');
				}
				else
				{
					stringBuilder.Append('#', num4);
				}
				return stringBuilder.Append('.').Append('#', scale).ToString();
			}
			else
			{
				if (this.IsDateTimeOffset(c))
				{
					return "dd/MM/yyyy HH:mm:ss.fff";
				}
				if (this.IsDateTime(c))
				{
					// Unlike the switches above, these name checks ignore case.
					if (string.Equals(c.Name, "date", StringComparison.OrdinalIgnoreCase))
					{
						return "d";
					}
					if (string.Equals(c.Name, "time", StringComparison.OrdinalIgnoreCase))
					{
						return "hh\\:mm\\:ss";
					}
					if (string.Equals(c.Name, "smalldatetime", StringComparison.OrdinalIgnoreCase))
					{
						return "dd/MM/yyyy HH:mm";
					}
					return "dd/MM/yyyy HH:mm:ss";
				}
				return string.Empty;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public object GetMaxValueInDbForColumn(DgColumn c, DgSettings settings)
		{
			ISchemaObjectNameConverter schemaObjectNameConverter = ServiceManager.GetContainer(settings.ConnectionSupport.Provider).Resolve<ISchemaObjectNameConverter>(new object[0]);
			string text = schemaObjectNameConverter.DoubleStringQuote((string)settings.DatabaseName);
			string text2 = schemaObjectNameConverter.DoubleStringQuote(c.Table.Name);
			string text3;
			// An auto-increment column reads the table's next counter from information_schema.
			// Database and table names are embedded as string literals after DoubleStringQuote.
			if (c.IsAutoIncrement)
			{
				text3 = string.Format("\r\n                 SELECT AUTO_INCREMENT\r\n                 FROM information_schema.tables\r\n                 WHERE table_name = '{0}' AND table_schema = '{1}'", text2, text);
			}
			else
			{
				// Other columns take MAX over the column, with both names quoted as backtick
				// identifiers.
				text3 = string.Format("select Max({0}) from {1}", QuoteIdentifier(c.Name), QuoteIdentifier(c.Table.Name));
			}
			IDataConnectionSupport connectionSupport = settings.ConnectionSupport;
			object obj = DBNull.Value;
			// Any query failure is traced and swallowed, so the caller gets DBNull.Value, the same
			// as an empty result.
			try
			{
				obj = QueryHelper.ExecuteScalar(connectionSupport, text3, (string)settings.DatabaseName);
			}
			catch (Exception ex)
			{
				Tracer.WriteException(ex);
			}
			return obj;
		}

		private static string QuoteIdentifier(string name)
		{
			// Embedded backticks are doubled, so a`b becomes `a``b`. A null name becomes an empty
			// quoted identifier.
			return "`" + (name ?? string.Empty).Replace("`", "``") + "`";
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public MySqlColumnTypeHelper()
		{
		}
	}
}
