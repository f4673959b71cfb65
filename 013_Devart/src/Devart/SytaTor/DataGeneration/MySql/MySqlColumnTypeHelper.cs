/*
 * Answers data-generation questions about MySQL column types: type strings, ENUM and SET values,
 * preferred sizes, value ranges, step sizes, display masks and which value algebra applies. Most
 * predicates cast the generic column type's NativeType to DbColumnType or MySqlColumnType and read
 * its flags, so the native type must be one of these. The size, range, increment and precision
 * switches match exact upper-case type names, and any other spelling falls to each switch's
 * default. GetMaxValueInDbForColumn is the one member that queries the database, using the
 * connection and database name from the settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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

namespace Devart.SytaTor.DataGeneration.MySql
{
    internal class MySqlColumnTypeHelper : IDgColumnTypeHelper
    {
        /// <summary>
        /// Resolved once per instance from the MySQL provider's service container; it is used only
        /// to strip quotes from ENUM and SET values.
        /// </summary>
        private readonly ISchemaObjectNameConverter nameConverter = IocContainerExtentions.Resolve<ISchemaObjectNameConverter>(ServiceManager.GetContainer(Constants.MySqlProviderId), Array.Empty<object>());

        public string GetTypeString(DgColumnType columnType)
        {
            // Spatial types with a positive SRID get the SRID appended: SRID 10 gives the base
            // type string followed by " SRID=10". An SRID of 0 or less, and every non-spatial
            // type, returns the base string.
            MySqlColumnType mySqlColumnType = (MySqlColumnType)(object)columnType.NativeType;
            if (mySqlColumnType.IsSpatial)
            {
                MySqlColumn mySqlColumn = (MySqlColumn)(object)((DbColumnType)mySqlColumnType).Column;
                if (mySqlColumn.Srid > 0)
                {
                    return ((DbColumnType)mySqlColumnType).GetTypeString() + string.Format(" SRID={0}", (object)mySqlColumn.Srid);
                }
            }
            return ((DbColumnType)mySqlColumnType).GetTypeString();
        }

        public string[] Ids(DgColumnType columnType)
        {
            // The name match here is case-insensitive, unlike the switches below. Each ENUM or SET
            // value is unquoted through the name converter, keeping the order of Values.
            if (string.Equals(columnType.Name, "ENUM", StringComparison.OrdinalIgnoreCase) || string.Equals(columnType.Name, "SET", StringComparison.OrdinalIgnoreCase))
            {
                return ((IEnumerable<string>)((MySqlColumnType)(object)columnType.NativeType).Values).Select(ClearStringQuotes).ToArray<string>();
            }
            throw new InvalidOperationException("The type of column is not ENUM or SET.");
        }

        private string ClearStringQuotes(string value)
        {
            return nameConverter.ClearStringQuotes(value);
        }

        public int GetPreferredMaxSize(DgColumnType columnType)
        {
            // Returns -1 for the TEXT family and for any unlisted name. Length-bearing types
            // return their declared Length, and numeric types return fixed counts, such as 10 for
            // INT, the digit count of 2147483647.
            switch (columnType.Name)
            {
                case "TEXT":
                case "MEDIUMTEXT":
                case "LONGTEXT":
                    return -1;

                case "CHAR":
                case "BLOB":
                case "MEDIUMBLOB":
                case "LONGBLOB":
                case "NVARCHAR":
                case "NCHAR":
                case "VARCHAR":
                case "BINARY":
                case "VARBINARY":
                    return columnType.Length;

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

        public bool IsEmptyStringSupported(DgColumnType columnType)
        {
            // IsXml always returns false here, so only string and text types accept an empty
            // string.
            if (!IsString(columnType) && !IsText(columnType))
            {
                return IsXml(columnType);
            }
            return true;
        }

        public bool IsInteger(DgColumnType columnType)
        {
            return ((DbColumnType)(object)columnType.NativeType).IsInteger;
        }

        public bool IsFloat(DgColumnType columnType)
        {
            return ((DbColumnType)(object)columnType.NativeType).IsFloat;
        }

        public bool IsNumeric(DgColumnType columnType)
        {
            return ((DbColumnType)(object)columnType.NativeType).IsNumeric;
        }

        public bool IsDateTimeOffset(DgColumnType columnType)
        {
            return ((DbColumnType)(object)columnType.NativeType).IsDateTimeOffset;
        }

        public bool IsDateTime(DgColumnType columnType)
        {
            return ((DbColumnType)(object)columnType.NativeType).IsDateTime;
        }

        public bool IsString(DgColumnType columnType)
        {
            return ((DbColumnType)(object)columnType.NativeType).IsString;
        }

        public bool IsText(DgColumnType columnType)
        {
            return ((DbColumnType)(object)columnType.NativeType).IsText;
        }

        public bool IsBinary(DgColumnType columnType)
        {
            bool isBinary = ((DbColumnType)(object)columnType.NativeType).IsBinary;
            // A text type counts as binary when its owning MySqlColumn's data type is binary. A
            // text type whose Column is not a MySqlColumn is reported as not binary.
            if (!isBinary && IsText(columnType))
            {
                return ((MySqlColumnType)(object)columnType.NativeType).Column is MySqlColumn mySqlColumn ? mySqlColumn.DataType.IsBinary : (false);
            }
            return isBinary;
        }

        public bool IsBlob(DgColumnType columnType)
        {
            return ((DbColumnType)(object)columnType.NativeType).IsBlob;
        }

        public bool IsTimeSpan(DgColumnType columnType)
        {
            return ((DbColumnType)(object)columnType.NativeType).IsTimeSpan;
        }

        public ValueDistributionMode CheckDefaultValueDistributionMode(DgColumnType columnType, ValueDistributionMode mode)
        {
            return mode;
        }

        public bool IsXml(DgColumnType columnType)
        {
            return false;
        }

        public bool IsUnsigned(DgColumnType columnType)
        {
            return ((MySqlColumnType)(object)columnType.NativeType).IsUnsigned;
        }

        public string GetColumnDefaultValue(DgColumn column)
        {
            // For ENUM and SET, every leading and trailing single quote is trimmed, so 'red'
            // becomes red. Null or empty defaults, and the defaults of all other types, are
            // returned as they are.
            if (string.Equals("ENUM", column.DataType.Name, StringComparison.OrdinalIgnoreCase) || string.Equals("SET", column.DataType.Name, StringComparison.OrdinalIgnoreCase))
            {
                if (string.IsNullOrEmpty(column.DefaultValue))
                {
                    return column.DefaultValue;
                }
                return column.DefaultValue.Trim('\'');
            }
            return column.DefaultValue;
        }

        public Tuple<object, object> GetMinMaxValues(DgColumnType columnType)
        {
            switch (columnType.Name)
            {
                case "DECIMAL":
                case "NUMERIC":
                case "DEC":
                case "FIXED":
                    {
                        // Precision and Scale must both have values, or .Value throws. When they
                        // are equal, as in DECIMAL(2,2), the range is fixed at -1 to 1. Otherwise
                        // MathHelper builds signed bounds from the precision and scale.
                        decimal num = ((columnType.Precision.Value == columnType.Scale.Value) ? decimal.MinusOne : MathHelper.GetMinDecimal(unsigned: false, columnType.Precision.Value, columnType.Scale.Value));
                        decimal num2 = ((columnType.Precision.Value == columnType.Scale.Value) ? decimal.One : MathHelper.GetMaxDecimal(columnType.Precision.Value, columnType.Scale.Value));
                        return new Tuple<object, object>(num, num2);
                    }

                case "INTEGER":
                case "INT":
                    // Bounds are boxed in the CLR type matching signedness: uint for unsigned INT,
                    // int otherwise. MEDIUMINT boxes int for both, using 16777215 = 2^24 - 1
                    // unsigned and -2^23 to 2^23 - 1 signed.
                    if (IsUnsigned(columnType))
                    {
                        return new Tuple<object, object>(0u, uint.MaxValue);
                    }
                    return new Tuple<object, object>(int.MinValue, int.MaxValue);

                case "MEDIUMINT":
                    if (IsUnsigned(columnType))
                    {
                        return new Tuple<object, object>(0, 16777215);
                    }
                    return new Tuple<object, object>(-8388608, 8388607);

                case "BIGINT":
                    if (IsUnsigned(columnType))
                    {
                        return new Tuple<object, object>(0uL, ulong.MaxValue);
                    }
                    return new Tuple<object, object>(long.MinValue, long.MaxValue);

                case "SMALLINT":
                    if (IsUnsigned(columnType))
                    {
                        return new Tuple<object, object>((ushort)0, (ushort)65535);
                    }
                    return new Tuple<object, object>((short)-32768, (short)32767);

                case "TINYINT":
                    // TINYINT with Precision 1 is a 0..1 range in either signedness; a null
                    // Precision does not equal 1 and so gets the full byte or sbyte range.
                    if (columnType.Precision == 1)
                    {
                        if (IsUnsigned(columnType))
                        {
                            return new Tuple<object, object>((byte)0, (byte)1);
                        }
                        return new Tuple<object, object>((sbyte)0, (sbyte)1);
                    }
                    if (IsUnsigned(columnType))
                    {
                        return new Tuple<object, object>((byte)0, byte.MaxValue);
                    }
                    return new Tuple<object, object>((sbyte)(-128), sbyte.MaxValue);

                case "DOUBLE":
                    {
                        // DOUBLE and FLOAT ignore the column's own precision and scale. They use
                        // MathHelper bounds for precision 12 with scale 2, and for precision 7
                        // with scale 0, converted to double and to float.
                        double item = Convert.ToDouble(MathHelper.GetMinDecimal(unsigned: false, 12, 2));
                        double item2 = Convert.ToDouble(MathHelper.GetMaxDecimal(12, 2));
                        return new Tuple<object, object>(item, item2);
                    }
                case "FLOAT":
                    {
                        float item = Convert.ToSingle(MathHelper.GetMinDecimal(unsigned: false, 7, 0));
                        float item2 = Convert.ToSingle(MathHelper.GetMaxDecimal(7, 0));
                        return new Tuple<object, object>(item, item2);
                    }
                case "BIT":
                    {
                        // The maximum is a mask of Precision one-bits, boxed as long, while the
                        // minimum is boxed int 0. BIT(3) runs the loop for 1 and 2, giving 1, then
                        // 3, then 7. With no Precision, or a Precision of 1 or less, the maximum
                        // stays 1.
                        long num5 = 1L;
                        if (!columnType.Precision.HasValue)
                        {
                            return new Tuple<object, object>(0, num5);
                        }
                        int num6 = columnType.Precision.Value;
                        // BIT(64) is cut to 63 bits so the mask ends at long.MaxValue instead of
                        // filling the sign bit and becoming -1.
                        if (num6 == 64)
                        {
                            num6--;
                        }
                        for (int num7 = 1; num7 < num6; num7++)
                        {
                            num5 = (num5 << 1) | 1;
                        }
                        return new Tuple<object, object>(0, num5);
                    }
                case "DATE":
                    return new Tuple<object, object>(new DateTime(1000, 1, 1), new DateTime(9999, 12, 31));

                case "DATETIME":
                    return new Tuple<object, object>(new DateTime(1000, 1, 1), new DateTime(9999, 12, 31, 23, 59, 59, 999));

                case "TIMESTAMP":
                    return new Tuple<object, object>(new DateTime(1971, 1, 1), new DateTime(2038, 1, 19, 3, 14, 7, 999));

                case "YEAR":
                    // A two-digit YEAR spans 0..99, and any other length spans 1901..2155; both
                    // are boxed as short.
                    if (columnType.Length == 2)
                    {
                        return new Tuple<object, object>((short)0, (short)99);
                    }
                    return new Tuple<object, object>((short)1901, (short)2155);

                case "TIME":
                    // Precision picks the cap on the fraction after 23:59:59. A null Precision, or
                    // one of 3 or more, takes the default 999-millisecond cap.
                    switch (columnType.Precision)
                    {
                        case 0:
                            return new Tuple<object, object>(new TimeSpan(0, 0, 0), new TimeSpan(0, 23, 59, 59, 0));

                        case 1:
                            return new Tuple<object, object>(new TimeSpan(0, 0, 0), new TimeSpan(0, 23, 59, 59, 9));

                        case 2:
                            return new Tuple<object, object>(new TimeSpan(0, 0, 0), new TimeSpan(0, 23, 59, 59, 99));

                        default:
                            return new Tuple<object, object>(new TimeSpan(0, 0, 0), new TimeSpan(0, 23, 59, 59, 999));
                    }
                default:
                    // Unlisted types, such as character and binary types, get a pair of nulls,
                    // meaning no range.
                    return new Tuple<object, object>(null, null);
            }
        }

        public object GetIncrement(DgColumnType columnType)
        {
            switch (columnType.Name)
            {
                // Integer steps are boxed as int 1, except SMALLINT, boxed as short, and BIGINT,
                // boxed as ulong when unsigned and long otherwise.
                case "INT":
                case "BIT":
                case "INTEGER":
                case "TINYINT":
                case "MEDIUMINT":
                    return 1;

                case "SMALLINT":
                    return (short)1;

                case "BIGINT":
                    if (IsUnsigned(columnType))
                    {
                        return 1uL;
                    }
                    return 1L;

                case "DEC":
                case "DECIMAL":
                case "NUMERIC":
                case "FIXED":
                    // The step is one unit in the last decimal place: scale 2 gives 1 / 100 =
                    // 0.01, and no scale or scale 0 gives 1. DOUBLE and FLOAT below do the same in
                    // their own types.
                    if (columnType.Scale.HasValue && columnType.Scale.Value != 0)
                    {
                        return decimal.One / (decimal)Math.Pow(10.0, columnType.Scale.Value);
                    }
                    return decimal.One;

                case "DOUBLE":
                    if (columnType.Scale.HasValue && columnType.Scale.Value != 0)
                    {
                        return 1.0 / Math.Pow(10.0, columnType.Scale.Value);
                    }
                    return 1.0;

                case "FLOAT":
                    if (columnType.Scale.HasValue && columnType.Scale.Value != 0)
                    {
                        return 1f / (float)Math.Pow(10.0, columnType.Scale.Value);
                    }
                    return 1f;

                case "DATE":
                    return new TimeSpan(1, 0, 0, 0);

                case "TIMESTAMP":
                case "DATETIME":
                case "TIME":
                    // Time steps follow the fractional precision: none or 0 gives 1 second, 1
                    // gives 100 ms, 2 gives 10 ms, and 3 or more give 1 ms.
                    if (!columnType.Precision.HasValue)
                    {
                        return new TimeSpan(0, 0, 0, 1, 0);
                    }
                    switch (columnType.Precision.Value)
                    {
                        case 0:
                            return new TimeSpan(0, 0, 0, 1, 0);

                        case 1:
                            return new TimeSpan(0, 0, 0, 0, 100);

                        case 2:
                            return new TimeSpan(0, 0, 0, 0, 10);

                        case 3:
                            return new TimeSpan(0, 0, 0, 0, 1);

                        default:
                            return new TimeSpan(0, 0, 0, 0, 1);
                    }

                case "YEAR":
                    return (short)1;

                default:
                    // A type with no step defined here throws, so callers need a numeric, date or
                    // time type.
                    throw new Exception(string.Format("not implemented increment for type {0}", columnType.Name));
            }
        }

        public int GetPrecision(DgColumnType columnType)
        {
            switch (columnType.Name)
            {
                case "INT":
                case "BIT":
                case "BIGINT":
                case "SMALLINT":
                case "TINYINT":
                case "MEDIUMINT":
                    return 0;

                case "DEC":
                case "DOUBLE":
                case "DECIMAL":
                case "NUMERIC":
                case "FIXED":
                case "FLOAT":
                    // The fractional digit count is measured on the maximum from GetMinMaxValues,
                    // so decimal types inherit that method's need for both Precision and Scale.
                    return MathHelper.GetPrecisionAfterFloatPoint(GetMinMaxValues(columnType).Item2);

                case "DATE":
                    return 0;

                case "DATETIME":
                case "TIMESTAMP":
                case "TIME":
                    // Time types report their declared fractional precision, or 0 when none is
                    // declared.
                    if (!columnType.Precision.HasValue)
                    {
                        return 0;
                    }
                    return columnType.Precision.Value;

                case "YEAR":
                    return 0;

                default:
                    return 0;
            }
        }

        public bool IsLogical(DgColumnType columnType)
        {
            // Only the exact upper-case names BOOL and BOOLEAN are logical.
            if (!(columnType.Name == "BOOL"))
            {
                return columnType.Name == "BOOLEAN";
            }
            return true;
        }

        public IDgDataAlgebra GetDataAlgebra(DgColumnType columnType)
        {
            // BOOL is kept out of numeric algebra even when its native type reports integer, while
            // YEAR is let in by name. The checks run in order, so a type with several flags gets
            // the first match, and a type matching none gets null.
            if ((IsInteger(columnType) || IsNumeric(columnType) || IsFloat(columnType) || columnType.Name == "YEAR") && columnType.Name != "BOOL")
            {
                return new NumericDataAlgebra();
            }
            if (IsTimeSpan(columnType))
            {
                return new TimeSpanDataAlgebra();
            }
            if (IsDateTimeOffset(columnType))
            {
                return new DateTimeOffsetDataAlgebra();
            }
            if (IsDateTime(columnType))
            {
                return new DateTimeDataAlgebra();
            }
            return null;
        }

        public string GetColumnTypeMask(DgColumnType columnType)
        {
            if (IsInteger(columnType))
            {
                return string.Empty;
            }
            if (IsFloat(columnType) || IsNumeric(columnType))
            {
                // A missing precision or scale, or either set to -1, yields the general format G.
                if (!columnType.Scale.HasValue || columnType.Scale.Value == -1 || !columnType.Precision.HasValue || columnType.Precision.Value == -1)
                {
                    return "G";
                }
                // A scale of 0 or less, or one larger than the precision, gives one # per
                // precision digit: precision 5 gives #####.
                if (columnType.Scale.Value <= 0 || columnType.Scale.Value > columnType.Precision.Value)
                {
                    return new string('#', columnType.Precision.Value);
                }
                // The integer part gets precision - scale # signs, or a single 0 when none remain:
                // precision 6 with scale 2 gives ####.##, and precision 2 with scale 2 gives 0.##.
                int value = columnType.Precision.Value - columnType.Scale.Value;
                System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
                if (value == 0)
                {
                    stringBuilder.Append('0');
                }
                else
                {
                    stringBuilder.Append('#', value);
                }
                return stringBuilder.Append('.').Append('#', columnType.Scale.Value).ToString();
            }
            if (IsDateTimeOffset(columnType))
            {
                return "dd/MM/yyyy HH:mm:ss.fff";
            }
            if (IsDateTime(columnType))
            {
                // Date and time masks are chosen by case-insensitive name; the time mask escapes
                // its colons, as TimeSpan custom formats require.
                if (string.Equals(columnType.Name, "date", StringComparison.OrdinalIgnoreCase))
                {
                    return "d";
                }
                if (string.Equals(columnType.Name, "time", StringComparison.OrdinalIgnoreCase))
                {
                    return "hh\\:mm\\:ss";
                }
                if (string.Equals(columnType.Name, "smalldatetime", StringComparison.OrdinalIgnoreCase))
                {
                    return "dd/MM/yyyy HH:mm";
                }
                return "dd/MM/yyyy HH:mm:ss";
            }
            return string.Empty;
        }

        public object GetMaxValueInDbForColumn(DgColumn column, DgSettings settings)
        {
            // The name converter is resolved from the connection's provider, not taken from the
            // field. It quotes the database and table names for string literals, and validates the
            // table and column names as identifiers.
            ISchemaObjectNameConverter requiredService = IocContainerExtentions.Resolve<ISchemaObjectNameConverter>(ServiceManager.GetContainer(settings.ConnectionSupport.Provider), Array.Empty<object>());
            string sql = requiredService.DoubleStringQuote((string)settings.DatabaseName);
            string text = requiredService.Validate(column.Table.Name, (IServerInformation)null);
            string columnName = requiredService.Validate(column.Name, (IServerInformation)null);
            string tableNameLiteral = requiredService.DoubleStringQuote(column.Table.Name);
            // Auto-increment columns on servers whose version number is below 80000 read the
            // table's AUTO_INCREMENT value from information_schema; every other case takes MAX of
            // the column from the table.
            string cmdText = ((!column.IsAutoIncrement || settings.ConnectionSupport.ServerInformation.ServerVersionNumber >= 80000) ? ("select Max(" + columnName + ") from " + text) : ("\r\n                 SELECT AUTO_INCREMENT\r\n                 FROM information_schema.tables\r\n                 WHERE table_name = '" + tableNameLiteral + "' AND table_schema = '" + sql + "'"));
            IDataConnectionSupport connectionSupport = settings.ConnectionSupport;
            // If the query fails, the exception is traced and the result stays DBNull.Value, so
            // callers must expect DBNull as well as whatever ExecuteScalar returns.
            object result = DBNull.Value;
            try
            {
                result = QueryHelper.ExecuteScalar(connectionSupport, cmdText, (string)settings.DatabaseName);
            }
            catch (Exception exception)
            {
                Tracer.WriteException(exception);
            }
            return result;
        }
    }
}
