/*
 * Converts generated or user-supplied values into the .NET types used for MySQL column values,
 * picking a converter delegate by column type name. The constructor fills two dictionaries keyed
 * by type name, with a "U" prefix for unsigned columns and a "B" prefix for binary ones. The
 * public methods build the same key from the column and look it up. ConvertToProdiderType checks
 * the second dictionary before the first and fails when nothing matches. Convert uses only the
 * first and passes unmatched values through unchanged. Each converter returns true with a result
 * or false, and both public methods turn InvalidCastException, FormatException and
 * OverflowException from a converter into false with a null result.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using Devart.ComponentModel;
using Devart.SytaTor.Compare.Cache;
using Devart.SytaTor.DataGeneration;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.MySql;
using Devart.SytaTor.DbObjects.MySql;
using Devart.SytaTor.Resources;
using Devart.Shell;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Devart.SytaTor.Data.MySql.DataGeneration
{
  internal partial class TestDgDatabaseValueConverter : IDgDatabaseValueConverter
  {
    /// <summary>
    /// Static, so every instance shares it. ParseInUnusualWay tries these cultures in array order
    /// after the current culture has failed, so the first culture that accepts a string decides how
    /// it is read, for example which of day or month comes first.
    /// </summary>
    private static CultureInfo[] _cultures = new CultureInfo[12] { new CultureInfo("uk-UA"), new CultureInfo("en"), new CultureInfo("en-CA"), new CultureInfo("en-AU"), new CultureInfo("ar-SA"), new CultureInfo("nl"), new CultureInfo("zh-CN"), new CultureInfo("he-IL"), new CultureInfo("tr-TR"), new CultureInfo("ja"), new CultureInfo("prs"), new CultureInfo("es-AR") };
    /// <summary>
    /// Main map from column type key to converter, used by both public methods. Keys are upper case
    /// and the default comparer is case-sensitive, so a column name in other casing finds no entry.
    /// </summary>
    private Dictionary<string, ConvertMethod> _typeToConvertionMethapToProvider;
    /// <summary>
    /// Overrides read only by ConvertToProdiderType, which checks them before the main map.
    /// </summary>
    private Dictionary<string, ConvertMethod> _typeToConvertionMethapNotForMySqlToProvider;
    private IIocDependency<IDgColumnTypeHelper> _columnTypeHelperDependency;
    /// <summary>
    /// Resolved and cast once in the constructor and used by the ENUM and SET converters to get the
    /// allowed items. The other paths call the dependency again each time.
    /// </summary>
    private MySqlColumnTypeHelper _columnTypeHelper;

    public TestDgDatabaseValueConverter(IIocContainer container)
    {
      _columnTypeHelperDependency = container.CreateDependency<IDgColumnTypeHelper>();
      _columnTypeHelper = (MySqlColumnTypeHelper)_columnTypeHelperDependency.GetValue();

      // Dictionary.Add throws on a repeated key, so each key can appear only once per map.
      _typeToConvertionMethapToProvider = new Dictionary<string, ConvertMethod>();
      _typeToConvertionMethapNotForMySqlToProvider = new Dictionary<string, ConvertMethod>();
      // BIT normally parses to long. ConvertToProdiderType swaps in the boolean converter when the
      // precision is 1.
      _typeToConvertionMethapToProvider.Add("BIT", new ConvertMethod(MyInner7));
      _typeToConvertionMethapToProvider.Add("BOOL", new ConvertMethod(MyInner2));
      _typeToConvertionMethapToProvider.Add(UnsignedKey("BOOL"), new ConvertMethod(MyInner3));
      _typeToConvertionMethapToProvider.Add("SET", new ConvertMethod(MyInner4));
      _typeToConvertionMethapToProvider.Add("ENUM", new ConvertMethod(MyInner5));
      _typeToConvertionMethapToProvider.Add("DECIMAL", new ConvertMethod(MyInner6));
      _typeToConvertionMethapToProvider.Add("NUMERIC", new ConvertMethod(MyInner6));
      _typeToConvertionMethapToProvider.Add("DEC", new ConvertMethod(MyInner6));
      _typeToConvertionMethapToProvider.Add("FIXED", new ConvertMethod(MyInner6));
      _typeToConvertionMethapToProvider.Add("BIGINT", new ConvertMethod(MyInner7));
      // Unsigned BIGINT goes to the decimal converter, because decimal holds the whole unsigned
      // 64-bit range and long stops at long.MaxValue.
      _typeToConvertionMethapToProvider.Add(UnsignedKey("BIGINT"), new ConvertMethod(MyInner6));
      _typeToConvertionMethapToProvider.Add("INT", new ConvertMethod(MyInner8));
      // Each unsigned variant uses a converter whose range covers its unsigned values: INT goes
      // from int to long, SMALLINT from short to int, and TINYINT from short to byte.
      _typeToConvertionMethapToProvider.Add(UnsignedKey("INT"), new ConvertMethod(MyInner7));
      _typeToConvertionMethapToProvider.Add("INTEGER", new ConvertMethod(MyInner8));
      _typeToConvertionMethapToProvider.Add(UnsignedKey("INTEGER"), new ConvertMethod(MyInner7));
      _typeToConvertionMethapToProvider.Add("TINYINT", new ConvertMethod(MyInner2));
      _typeToConvertionMethapToProvider.Add(UnsignedKey("TINYINT"), new ConvertMethod(MyInner3));
      _typeToConvertionMethapToProvider.Add("SMALLINT", new ConvertMethod(MyInner2));
      _typeToConvertionMethapToProvider.Add(UnsignedKey("SMALLINT"), new ConvertMethod(MyInner8));
      _typeToConvertionMethapToProvider.Add("MEDIUMINT", new ConvertMethod(MyInner8));
      _typeToConvertionMethapToProvider.Add("YEAR", new ConvertMethod(MyInner2));
      _typeToConvertionMethapToProvider.Add("FLOAT", new ConvertMethod(MyInner9));
      _typeToConvertionMethapToProvider.Add("DOUBLE", new ConvertMethod(MyInner10));
      _typeToConvertionMethapToProvider.Add("DATETIME", new ConvertMethod(MyInner11));
      _typeToConvertionMethapToProvider.Add("DATE", new ConvertMethod(MyInner11));
      _typeToConvertionMethapToProvider.Add("TIMESTAMP", new ConvertMethod(MyInner11));
      _typeToConvertionMethapToProvider.Add("TIME", new ConvertMethod(MyInner12));
      _typeToConvertionMethapToProvider.Add("TEXT", new ConvertMethod(MyInner13));
      _typeToConvertionMethapToProvider.Add("TINYTEXT", new ConvertMethod(MyInner13));
      _typeToConvertionMethapToProvider.Add("LONGTEXT", new ConvertMethod(MyInner13));
      _typeToConvertionMethapToProvider.Add("MEDIUMTEXT", new ConvertMethod(MyInner13));
      _typeToConvertionMethapToProvider.Add("CHAR", new ConvertMethod(MyInner13));
      _typeToConvertionMethapToProvider.Add("VARCHAR", new ConvertMethod(MyInner13));
      _typeToConvertionMethapToProvider.Add("NCHAR", new ConvertMethod(MyInner13));
      _typeToConvertionMethapToProvider.Add("NVARCHAR", new ConvertMethod(MyInner13));
      // JSON values come back as a parsed JToken, not as a string.
      _typeToConvertionMethapToProvider.Add("JSON", new ConvertMethod(MyInner23));
      // The "B" keys are built only when the column helper reports the column as binary. They send
      // text and binary types to the byte-array converter.
      _typeToConvertionMethapToProvider.Add(BinaryKey("TEXT"), new ConvertMethod(MyInner14));
      _typeToConvertionMethapToProvider.Add(BinaryKey("TINYTEXT"), new ConvertMethod(MyInner14));
      _typeToConvertionMethapToProvider.Add(BinaryKey("LONGTEXT"), new ConvertMethod(MyInner14));
      _typeToConvertionMethapToProvider.Add(BinaryKey("MEDIUMTEXT"), new ConvertMethod(MyInner14));
      _typeToConvertionMethapToProvider.Add(BinaryKey("BINARY"), new ConvertMethod(MyInner14));
      _typeToConvertionMethapToProvider.Add(BinaryKey("VARBINARY"), new ConvertMethod(MyInner14));
      _typeToConvertionMethapToProvider.Add("BLOB", new ConvertMethod(MyInner14));
      _typeToConvertionMethapToProvider.Add("MEDIUMBLOB", new ConvertMethod(MyInner14));
      _typeToConvertionMethapToProvider.Add("LONGBLOB", new ConvertMethod(MyInner14));
      _typeToConvertionMethapToProvider.Add("TINYBLOB", new ConvertMethod(MyInner14));
      _typeToConvertionMethapToProvider.Add("POINT", new ConvertMethod(MyInner15));
      _typeToConvertionMethapToProvider.Add("POLYGON", new ConvertMethod(MyInner16));
      _typeToConvertionMethapToProvider.Add("LINESTRING", new ConvertMethod(MyInner17));
      _typeToConvertionMethapToProvider.Add("MULTIPOINT", new ConvertMethod(MyInner18));
      _typeToConvertionMethapToProvider.Add("MULTILINESTRING", new ConvertMethod(MyInner19));
      _typeToConvertionMethapToProvider.Add("MULTIPOLYGON", new ConvertMethod(MyInner20));
      _typeToConvertionMethapToProvider.Add("GEOMETRY", new ConvertMethod(MyInner21));
      _typeToConvertionMethapToProvider.Add("GEOMETRYCOLLECTION", new ConvertMethod(MyInner22));
      _typeToConvertionMethapToProvider.Add("GEOMCOLLECTION", new ConvertMethod(MyInner22));
      // INET6 and UUID are handled as plain text and cut to the column length like other strings.
      _typeToConvertionMethapToProvider.Add("INET6", new ConvertMethod(MyInner13));
      _typeToConvertionMethapToProvider.Add("UUID", new ConvertMethod(MyInner13));

      // These entries win over the main map only in ConvertToProdiderType. DEC and FIXED have no
      // entry here, so there they still reach the decimal converter.
      _typeToConvertionMethapNotForMySqlToProvider.Add("DECIMAL", new ConvertMethod(MyInner24));
      _typeToConvertionMethapNotForMySqlToProvider.Add("NUMERIC", new ConvertMethod(MyInner24));
      _typeToConvertionMethapNotForMySqlToProvider.Add(UnsignedKey("BIGINT"), new ConvertMethod(MyInner24));
      _typeToConvertionMethapNotForMySqlToProvider.Add("DATETIME", new ConvertMethod(MyInner25));
      _typeToConvertionMethapNotForMySqlToProvider.Add("DATE", new ConvertMethod(MyInner25));
      _typeToConvertionMethapNotForMySqlToProvider.Add("TIMESTAMP", new ConvertMethod(MyInner25));
    }

    public bool ConvertToProdiderType(DgColumnType columnType, object value, out object result)
    {
      Argument.VerifyNotNull(columnType, "columnType");

      // Null and DBNull count as success and are returned as given, before any key is built.
      if (value == null || System.Convert.IsDBNull(value))
      {
        result = value;
        return true;
      }

      // True when the helper reports the column unsigned. It selects the "U" key and allows the
      // plain-name fallback in the lookup below.
      bool zeroFillFlag = _columnTypeHelperDependency.GetValue().IsUnsigned(columnType);

      // Binary takes precedence: a column reported both binary and unsigned gets the "B" key.
      string key = _columnTypeHelperDependency.GetValue().IsBinary(columnType) ?
        BinaryKey(columnType.Name) : zeroFillFlag ? UnsignedKey(columnType.Name) : columnType.Name;

      ConvertMethod func;
      // Lookup order is: overrides by key, overrides by plain name, main map by key, then main map
      // by plain name (unsigned only). Example: unsigned DECIMAL misses "UDECIMAL" but finds
      // "DECIMAL" in the overrides. Unsigned MEDIUMINT misses three times and then finds
      // "MEDIUMINT" in the main map.
      if (!_typeToConvertionMethapNotForMySqlToProvider.TryGetValue(key, out func) &&
          !_typeToConvertionMethapNotForMySqlToProvider.TryGetValue(columnType.Name, out func) &&
          !_typeToConvertionMethapToProvider.TryGetValue(key, out func) && (!zeroFillFlag ||
          !_typeToConvertionMethapToProvider.TryGetValue(columnType.Name, out func)))
      {
        result = null;
        return false;
      }

      // Runs after the lookup, so the boolean converter replaces the found one only when some
      // entry matched. With precision 1 the text "1" becomes true instead of 1L.
      if (columnType.Name == "BIT" && columnType.Precision == 1)
      {
        func = new ConvertMethod(MyInner26);
      }

      // Only the three exception types below become a false result; any other exception from a
      // converter reaches the caller.
      try
      {
        return func(columnType, value, out result);
      }
      catch (InvalidCastException)
      {
        result = null;
        return false;
      }
      catch (FormatException)
      {
        result = null;
        return false;
      }
      catch (OverflowException)
      {
        result = null;
        return false;
      }
    }

    /// <summary>
    /// Uses the main map only and has no BIT(1) override, so BIT columns parse to long here. When
    /// no converter matches, the input is returned unchanged with true.
    /// </summary>
    public bool Convert(DgColumnType columnType, object value, out object result)
    {
      Argument.VerifyNotNull(columnType, "columnType");

      if (value == null || System.Convert.IsDBNull(value))
      {
        result = value;
        return true;
      }

      ConvertMethod func = null;

      bool zeroFillFlag = _columnTypeHelperDependency.GetValue().IsUnsigned(columnType);

      string key = _columnTypeHelperDependency.GetValue().IsBinary(columnType) ?
        BinaryKey(columnType.Name) : zeroFillFlag ? UnsignedKey(columnType.Name) : columnType.Name;

      // Unsigned columns fall back to the plain name, so unsigned MEDIUMINT reaches the int
      // converter. Binary columns have no fallback, so a binary type without a "B" entry passes
      // through unchanged.
      if (!_typeToConvertionMethapToProvider.TryGetValue(key, out func) && zeroFillFlag)
      {
        _typeToConvertionMethapToProvider.TryGetValue(columnType.Name, out func);
      }

      if (func == null)
      {
        result = value;
        return true;
      }

      try
      {
        return func(columnType, value, out result);
      }
      catch (InvalidCastException)
      {
        result = null;
        return false;
      }
      catch (FormatException)
      {
        result = null;
        return false;
      }
      catch (OverflowException)
      {
        result = null;
        return false;
      }
    }

    /// <summary>
    /// The "U" prefix must match the keys built in the constructor.
    /// </summary>
    private string UnsignedKey(string type)
    {
      return "U" + type;
    }

    /// <summary>
    /// The "B" prefix must match the keys built in the constructor.
    /// </summary>
    private string BinaryKey(string type)
    {
      return "B" + type;
    }
    /// <summary>
    /// Boolean converter for BIT(1). A bool passes through. "0", "f" and "F" give false, and "1"
    /// and "t" give true. Anything else goes to bool.TryParse, which accepts "True" or "false" in
    /// any case; "T" matches neither check and fails there.
    /// </summary>
    private bool MyInner26(DgColumnType columnType, object value, out object result)
    {
      if (value is bool)
      {
        result = value;
        return true;
      }
      else
      {
        string stringValue = value as string;
        if (String.IsNullOrEmpty(stringValue))
        {
          // Non-string values go through IConvertible, so an int 5 becomes true. An empty string
          // throws FormatException, which the public methods report as false.
          result = System.Convert.ChangeType(value, typeof(bool));
          return true;
        }

        if (stringValue == "0" || stringValue.ToLower() == "f")
        {
          result = false;
          return true;
        }
        else if (stringValue == "1" || stringValue == "t")
        {
          result = true;
          return true;
        }

        bool boolVal;
        if (bool.TryParse(stringValue, out boolVal))
        {
          result = boolVal;
          return true;
        }

        result = null;
        return false;
      }
    }

    /// <summary>
    /// Common shape of every converter: true with the converted result, or false with null or the
    /// original value. A converter may also throw, and the public methods catch three exception
    /// types.
    /// </summary>
    private delegate bool ConvertMethod(DgColumnType columnType, object value, out object result);

    #region object -> .NET Primitive
    /// <summary>
    /// Byte converter for unsigned TINYINT and unsigned BOOL.
    /// </summary>
    private bool MyInner3(DgColumnType columnType, object value, out object result)
    {
      if (value is byte)
      {
        result = value;
        return true;
      }
      else
      {
        string stringValue = value as string;
        if (String.IsNullOrEmpty(stringValue))
        {
          // Non-strings convert through IConvertible, so an int 300 throws OverflowException.
          // Empty strings throw FormatException; both end as false in the public methods.
          result = System.Convert.ChangeType(value, typeof(byte));
          return true;
        }
        byte byteValue;
        // NumberStyles.Any with the invariant culture accepts signs, spaces, group separators and
        // currency symbols. "256" is out of range, so TryParse fails and false is returned.
        if (byte.TryParse(stringValue, NumberStyles.Any, CultureInfo.InvariantCulture, out byteValue))
        {
          result = byteValue;
          return true;
        }
        result = null;
        return false;
      }
    }

    /// <summary>
    /// Short converter for BOOL, TINYINT, SMALLINT and YEAR. It follows the same rules as the byte
    /// converter.
    /// </summary>
    private bool MyInner2(DgColumnType columnType, object value, out object result)
    {
      if (value is short)
      {
        result = value;
        return true;
      }
      else
      {
        string stringValue = value as string;
        if (String.IsNullOrEmpty(stringValue))
        {
          result = System.Convert.ChangeType(value, typeof(short));
          return true;
        }
        short shortValue;
        if (short.TryParse(stringValue, NumberStyles.Any, CultureInfo.InvariantCulture, out shortValue))
        {
          result = shortValue;
          return true;
        }
        result = null;
        return false;
      }
    }

    /// <summary>
    /// Int converter for INT, INTEGER, MEDIUMINT and unsigned SMALLINT.
    /// </summary>
    private bool MyInner8(DgColumnType columnType, object value, out object result)
    {
      if (value is int)
      {
        result = value;
        return true;
      }
      else
      {
        string stringValue = value as string;
        if (String.IsNullOrEmpty(stringValue))
        {
          result = System.Convert.ChangeType(value, typeof(int));
          return true;
        }
        int intValue;
        // Group separators are allowed, so "1,234" parses to 1234.
        if (int.TryParse(stringValue, NumberStyles.Any, CultureInfo.InvariantCulture, out intValue))
        {
          result = intValue;
          return true;
        }
        result = null;
        return false;
      }
    }

    /// <summary>
    /// Long converter for BIT, BIGINT and unsigned INT/INTEGER.
    /// </summary>
    private bool MyInner7(DgColumnType columnType, object value, out object result)
    {
      if (value is long)
      {
        result = value;
        return true;
      }
      else
      {
        string stringValue = value as string;
        if (String.IsNullOrEmpty(stringValue))
        {
          result = System.Convert.ChangeType(value, typeof(long));
          return true;
        }
        long longValue;
        if (long.TryParse(stringValue, NumberStyles.Any, CultureInfo.InvariantCulture, out longValue))
        {
          result = longValue;
          return true;
        }
        result = null;
        return false;
      }
    }

    /// <summary>
    /// Float converter. Text containing a dot is read with the invariant culture; otherwise the
    /// current culture is used.
    /// </summary>
    private bool MyInner9(DgColumnType columnType, object value, out object result)
    {
      if (value is float)
      {
        result = value;
        return true;
      }
      else
      {
        string stringValue = value as string;
        if (String.IsNullOrEmpty(stringValue))
        {
          result = System.Convert.ChangeType(value, typeof(float));
          return true;
        }

        float floatValue;
        // "3.5" always parses as 3.5 here, whatever the current culture.
        if (stringValue.Contains(".") && float.TryParse(stringValue, NumberStyles.Any, CultureInfo.InvariantCulture, out floatValue))
        {
          result = floatValue;
          return true;
        }
        // Text without a dot uses current-culture rules: under a culture with a comma decimal
        // separator "3,5" gives 3.5, while under one with a comma group separator it gives 35.
        if (float.TryParse(stringValue, out floatValue))
        {
          result = floatValue;
          return true;
        }

        result = null;
        return false;
      }
    }

    /// <summary>
    /// Double converter with the same two-step parse as the float converter.
    /// </summary>
    private bool MyInner10(DgColumnType columnType, object value, out object result)
    {
      if (value is double)
      {
        result = value;
        return true;
      }
      else
      {
        string stringValue = value as string;
        if (String.IsNullOrEmpty(stringValue))
        {
          result = System.Convert.ChangeType(value, typeof(double));
          return true;
        }

        double doubleValue;
        if (stringValue.Contains(".") && double.TryParse(stringValue, NumberStyles.Any, CultureInfo.InvariantCulture, out doubleValue))
        {
          result = doubleValue;
          return true;
        }
        if (double.TryParse(stringValue, out doubleValue))
        {
          result = doubleValue;
          return true;
        }

        result = null;
        return false;
      }
    }

    /// <summary>
    /// Decimal converter for DECIMAL, NUMERIC, DEC, FIXED and unsigned BIGINT. It uses the same
    /// dot-then-current-culture parse.
    /// </summary>
    private bool MyInner6(DgColumnType columnType, object value, out object result)
    {
      if (value is decimal)
      {
        result = value;
        return true;
      }
      else
      {
        string stringValue = value as string;
        if (String.IsNullOrEmpty(stringValue))
        {
          result = (decimal)System.Convert.ChangeType(value, typeof(decimal));
          return true;
        }

        decimal decimalValue;
        if (stringValue.Contains(".") && decimal.TryParse(stringValue, NumberStyles.Any, CultureInfo.InvariantCulture, out decimalValue))
        {
          result = decimalValue;
          return true;
        }
        if (decimal.TryParse(stringValue, out decimalValue))
        {
          result = decimalValue;
          return true;
        }

        result = null;
        return false;
      }
    }
    /// <summary>
    /// ENUM converter: the value is valid when its text equals one of the column's items.
    /// </summary>
    private bool MyInner5(DgColumnType columnType, object value, out object result)
    {
      string stringValue = (value is string) ? (string)value : System.Convert.ToString(value);
      // Trailing NUL characters are removed first, so "red\0\0" can match the item "red".
      stringValue = stringValue.TrimEnd(new char[] { '\0' });
      foreach (string item in _columnTypeHelper.Ids(columnType))
      {
        // Case is ignored, and the input text is returned rather than the item it matched, so
        // "RED" stays "RED".
        if (String.Equals(item, stringValue, StringComparison.OrdinalIgnoreCase))
        {
          result = stringValue;
          return true;
        }
      }
      // The cast needs the native type to be MySqlColumnType; otherwise InvalidCastException
      // results, which the public methods report as false.
      MySqlColumnType val = (MySqlColumnType)columnType.NativeType;
      // An unmatched value becomes DBNull when the column default is NULL in any case; otherwise
      // the conversion fails.
      if (!string.IsNullOrEmpty(val.Column.DefaultValue) && val.Column.DefaultValue.Equals("NULL", StringComparison.OrdinalIgnoreCase))
      {
        result = DBNull.Value;
        return true;
      }
      result = null;
      return false;
    }

    /// <summary>
    /// SET converter: the value is a comma-separated list in which every entry must be one of the
    /// column's items.
    /// </summary>
    private bool MyInner4(DgColumnType columnType, object value, out object result)
    {
      string stringValue = (value is string) ? (string)value : System.Convert.ToString(value);
      string[] selectedItems = stringValue.TrimEnd(new char[] { '\0' }).Split(new char[] { ',' });
      string[] allItems = _columnTypeHelper.Ids(columnType);
      // Intersect compares case-sensitively and yields distinct items, so the counts agree only
      // when each selected entry is listed and appears once. With items a,b,c, "a,b" passes, while
      // "a,a" gives 1 against 2 and fails.
      if (selectedItems.Intersect(allItems).Count() == selectedItems.Count())
      {
        // The original string is returned, including any trailing NULs.
        result = stringValue;
        return true;
      }
      MySqlColumnType val = (MySqlColumnType)columnType.NativeType;
      if (!string.IsNullOrEmpty(val.Column.DefaultValue) && val.Column.DefaultValue.Equals("NULL", StringComparison.OrdinalIgnoreCase))
      {
        result = DBNull.Value;
        return true;
      }
      // A default written as two single quotes turns an invalid set into an empty string.
      if (!string.IsNullOrEmpty(val.Column.DefaultValue) && val.Column.DefaultValue.Equals("''", StringComparison.OrdinalIgnoreCase))
      {
        result = string.Empty;
        return true;
      }
      result = null;
      return false;
    }

    /// <summary>
    /// Text converter. Strings are kept, byte arrays are decoded with Encoding.Default, and other
    /// values go through Convert.ToString.
    /// </summary>
    private bool MyInner13(DgColumnType columnType, object value, out object result)
    {
      string stringValue = value as string;
      if (stringValue == null)
      {
        byte[] binaryValue = value as byte[];
        if (binaryValue == null)
        {
          stringValue = System.Convert.ToString(value);
        }
        else
        {
          stringValue = Encoding.Default.GetString(binaryValue);
        }
      }
      // Length 0 or less means no limit. With Length 5, "abcdefg" becomes "abcde", counted in
      // UTF-16 characters.
      if ((columnType.Length > 0) && (stringValue.Length > columnType.Length))
      {
        stringValue = stringValue.Substring(0, columnType.Length);
      }
      result = stringValue;
      return true;
    }

    /// <summary>
    /// TIME converter producing a TimeSpan.
    /// </summary>
    private bool MyInner12(DgColumnType columnType, object value, out object result)
    {
      if (value is TimeSpan)
      {
        result = value;
        return true;
      }
      else if (value is DateTime)
      {
        DateTime dtValue = (DateTime)value;
        // Only hour, minute and second are kept, so the date part and fractions of a second are
        // dropped.
        result = new TimeSpan(dtValue.Hour, dtValue.Minute, dtValue.Second);
        return true;
      }
      else
      {
        string stringValue = value as string;
        if (String.IsNullOrEmpty(stringValue))
        {
          // TimeSpan is not one of Convert.ChangeType's built-in targets, so values reaching here
          // throw InvalidCastException and end as false.
          result = System.Convert.ChangeType(value, typeof(TimeSpan));
          return true;
        }

        TimeSpan timeValue;
        // Current culture is used: "10:30" gives 10 hours 30 minutes, and "1.02:00:00" gives 1 day
        // 2 hours. Text that only DateTime accepts is cut down to its time of day below.
        if (TimeSpan.TryParse(stringValue, out timeValue))
        {
          result = timeValue;
          return true;
        }
        DateTime dateTimeValue;
        if (DateTime.TryParse(stringValue, out dateTimeValue))
        {
          result = new TimeSpan(dateTimeValue.Hour, dateTimeValue.Minute, dateTimeValue.Second);
          return true;
        }

        result = null;
        return false;
      }
    }

    /// <summary>
    /// DATETIME, DATE and TIMESTAMP converter in the main map.
    /// </summary>
    private bool MyInner11(DgColumnType columnType, object value, out object result)
    {
      if (value is DateTime)
      {
        result = value;
        return true;
      }
      else
      {
        string stringValue = value as string;
        if (String.IsNullOrEmpty(stringValue))
        {
          result = System.Convert.ChangeType(value, typeof(DateTime));
          return true;
        }
        DateTime dateTimeValue;
        // The current culture is tried first, then each culture in _cultures through
        // ParseInUnusualWay.
        if (DateTime.TryParse(stringValue, out dateTimeValue))
        {
          result = dateTimeValue;
          return true;
        }
        else if (ParseInUnusualWay(stringValue, out dateTimeValue))
        {
          result = dateTimeValue;
          return true;
        }

        result = null;
        return false;
      }
    }

    /// <summary>
    /// DateTimeOffset counterpart of the date converter, with the same culture order. Its
    /// non-string branch reports false.
    /// </summary>
    private bool MyInner1(DgColumnType columnType, object value, out object result)
    {
      if (value is DateTimeOffset)
      {
        result = value;
        return true;
      }
      else
      {
        string stringValue = value as string;
        if (String.IsNullOrEmpty(stringValue))
        {
          result = System.Convert.ChangeType(value, typeof(DateTimeOffset));
          return false;
        }
        DateTimeOffset dtOffsetValue;
        if (DateTimeOffset.TryParse(stringValue, out dtOffsetValue))
        {
          result = dtOffsetValue;
          return true;
        }
        else if (ParseInUnusualWay(stringValue, out dtOffsetValue))
        {
          result = dtOffsetValue;
          return true;
        }

        result = null;
        return false;
      }
    }

    /// <summary>
    /// POINT converter: well-known text is parsed and returned in the binary form produced by
    /// ToBinary.
    /// </summary>
    private bool MyInner15(DgColumnType columnType, object value, out object result)
    {
      string stringValue = value as string;
      // Non-strings and empty strings pass through with true, so a byte array is accepted without
      // any check.
      if (String.IsNullOrEmpty(stringValue))
      {
        result = value;
        return true;
      }

      int startIndex = 0;
      try
      {
        result = PointType.Parse(stringValue, ref startIndex).ToBinary();
        return true;
      }
      catch
      {
        result = value;
        return false;
      }
    }

    /// <summary>
    /// MULTIPOINT converter. A byte array is accepted as is only when TryGetGeomType reads it as
    /// MultiPoint; other non-strings fail and keep the value.
    /// </summary>
    private bool MyInner18(DgColumnType columnType, object value, out object result)
    {
      string stringValue = value as string;

      {
        if (String.IsNullOrEmpty(stringValue))
        {
          byte[] byteValue = value as byte[];
          if ((byteValue != null) && MySqlGeometryConverter.TryGetGeomType(byteValue, out GeometryType? type) && type == GeometryType.MultiPoint)
          {
            result = value;
            return true;
          }

          result = value;
          return false;
        }
      }

      int startIndex = 0;
      try
      {
        result = MultiPointType.Parse(stringValue, ref startIndex).ToBinary();
        return true;
      }
      catch
      {
        result = value;
        return false;
      }
    }

    /// <summary>
    /// POLYGON converter, following the same rules with GeometryType.Polygon.
    /// </summary>
    private bool MyInner16(DgColumnType columnType, object value, out object result)
    {
      string stringValue = value as string;

      {
        if (String.IsNullOrEmpty(stringValue))
        {
          byte[] byteValue = value as byte[];
          if ((byteValue != null) && MySqlGeometryConverter.TryGetGeomType(byteValue, out GeometryType? type) && type == GeometryType.Polygon)
          {
            result = value;
            return true;
          }

          result = value;
          return false;
        }
      }

      int startIndex = 0;
      try
      {
        result = PolygonType.Parse(stringValue, ref startIndex).ToBinary();
        return true;
      }
      catch
      {
        result = value;
        return false;
      }
    }

    /// <summary>
    /// MULTIPOLYGON converter, following the same rules with GeometryType.MultiPolygon.
    /// </summary>
    private bool MyInner20(DgColumnType columnType, object value, out object result)
    {
      string stringValue = value as string;

      {
        if (String.IsNullOrEmpty(stringValue))
        {
          byte[] byteValue = value as byte[];
          if ((byteValue != null) && MySqlGeometryConverter.TryGetGeomType(byteValue, out GeometryType? type) && type == GeometryType.MultiPolygon)
          {
            result = value;
            return true;
          }

          result = value;
          return false;
        }
      }

      int startIndex = 0;
      try
      {
        result = MultiPolygonType.Parse(stringValue, ref startIndex).ToBinary();
        return true;
      }
      catch
      {
        result = value;
        return false;
      }
    }

    /// <summary>
    /// LINESTRING converter, following the same rules with GeometryType.LineString.
    /// </summary>
    private bool MyInner17(DgColumnType columnType, object value, out object result)
    {
      string stringValue = value as string;

      {
        if (String.IsNullOrEmpty(stringValue))
        {
          byte[] byteValue = value as byte[];
          if ((byteValue != null) && MySqlGeometryConverter.TryGetGeomType(byteValue, out GeometryType? type) && type == GeometryType.LineString)
          {
            result = value;
            return true;
          }

          result = value;
          return false;
        }
      }

      int startIndex = 0;
      try
      {
        result = LineStringType.Parse(stringValue, ref startIndex).ToBinary();
        return true;
      }
      catch
      {
        result = value;
        return false;
      }
    }

    /// <summary>
    /// MULTILINESTRING converter, following the same rules with GeometryType.MultiLineString.
    /// </summary>
    private bool MyInner19(DgColumnType columnType, object value, out object result)
    {
      string stringValue = value as string;
      {
        if (String.IsNullOrEmpty(stringValue))
        {
          byte[] byteValue = value as byte[];
          if ((byteValue != null) && MySqlGeometryConverter.TryGetGeomType(byteValue, out GeometryType? type) && type == GeometryType.MultiLineString)
          {
            result = value;
            return true;
          }

          result = value;
          return false;
        }
      }
      int startIndex = 0;
      try
      {
        result = MultiLineStringType.Parse(stringValue, ref startIndex).ToBinary();
        return true;
      }
      catch
      {
        result = value;
        return false;
      }
    }
    /// <summary>
    /// GEOMETRY converter. Unlike the typed ones, it accepts a byte array of any geometry type that
    /// TryGetGeomType recognizes.
    /// </summary>
    private bool MyInner21(DgColumnType columnType, object value, out object result)
    {
      string stringValue = value as string;

      {
        if (String.IsNullOrEmpty(stringValue))
        {
          byte[] byteValue = value as byte[];
          if ((byteValue != null) && MySqlGeometryConverter.TryGetGeomType(byteValue, out GeometryType? type))
          {
            result = value;
            return true;
          }

          result = value;
          return false;
        }
      }
      int startIndex = 0;
      try
      {
        result = GeometryType2.Parse(stringValue, ref startIndex).ToBinary();
        return true;
      }
      catch
      {
        result = value;
        return false;
      }
    }

    /// <summary>
    /// GEOMETRYCOLLECTION and GEOMCOLLECTION converter, accepting byte arrays only of type
    /// GeometryCollection.
    /// </summary>
    private bool MyInner22(DgColumnType columnType, object value, out object result)
    {
      string stringValue = value as string;

      {
        if (String.IsNullOrEmpty(stringValue))
        {
          byte[] byteValue = value as byte[];
          if ((byteValue != null) && MySqlGeometryConverter.TryGetGeomType(byteValue, out GeometryType? type) && type == GeometryType.GeometryCollection)
          {
            result = value;
            return true;
          }

          result = value;
          return false;
        }
      }
      int startIndex = 0;
      try
      {
        result = GeometryCollectionType.Parse(stringValue, ref startIndex).ToBinary();
        return true;
      }
      catch
      {
        result = value;
        return false;
      }
    }

    /// <summary>
    /// Binary converter. Values are cut to the column length unless the helper reports the column
    /// as a blob type.
    /// </summary>
    private bool MyInner14(DgColumnType columnType, object value, out object result)
    {
      byte[] binaryValue = value as byte[];
      if (binaryValue == null)
      {
        IBlobStream blobStream = value as IBlobStream;
        if (blobStream != null)
        {
          // A stream is kept whole when it fits or the column is a blob. Otherwise its first
          // Length bytes are read into a new array.
          if (blobStream.Length <= columnType.Length || _columnTypeHelperDependency.GetValue().IsBlob(columnType))
          {
            result = value;
            return true;
          }
          else
          {
            binaryValue = new byte[columnType.Length];
            blobStream.Read(binaryValue, 0, columnType.Length);
            result = binaryValue;
            return true;
          }
        }
        // Callers return early on null, so ToString is safe to call here. The resulting text is
        // read as hex or ASCII.
        binaryValue = GetBytesFromString(value.ToString());
      }
      // Example for BINARY(4): "0x0A0B0C0D0E" gives five bytes, and only 0A 0B 0C 0D are kept.
      if ((binaryValue.Length > columnType.Length) && !_columnTypeHelperDependency.GetValue().IsBlob(columnType))
      {
        byte[] fixedVal = new byte[columnType.Length];
        System.Array.Copy(binaryValue, fixedVal, fixedVal.Length);
        result = fixedVal;
      }
      else
      {
        result = binaryValue;
      }
      return true;
    }

    /// <summary>
    /// Guid converter; a Guid passes through and text is parsed by Guid.TryParse.
    /// </summary>
    private bool MyInner27(DgColumnType columnType, object value, out object result)
    {
      if (value is Guid)
      {
        result = value;
        return true;
      }
      else
      {
        string stringValue = value as string;
        if (String.IsNullOrEmpty(stringValue))
        {
          // Guid is not a Convert.ChangeType target, so this throws InvalidCastException for any
          // value that reaches it.
          result = System.Convert.ChangeType(value, typeof(Guid));
          return true;
        }
        Guid guidValue;
        if (Guid.TryParse(stringValue, out guidValue))
        {
          result = guidValue;
          return true;
        }

        result = null;
        return false;
      }
    }

    /// <summary>
    /// JSON converter. Non-strings and empty strings pass through, and invalid JSON gives false
    /// with the original text.
    /// </summary>
    private bool MyInner23(DgColumnType columnType, object value, out object result)
    {
      string stringValue = value as string;
      if (String.IsNullOrEmpty(stringValue))
      {
        result = value;
        return true;
      }

      try
      {
        // "[1,2]" becomes a JArray, "{\"a\":1}" a JObject and "42" a JValue.
        result = JToken.Parse(stringValue);
      }
      catch
      {
        result = value;

        return false;
      }

      return true;
    }

    /// <summary>
    /// Tries each culture in _cultures in order with DateTimeStyles.None and stops at the first
    /// success.
    /// </summary>
    private bool ParseInUnusualWay(string dateAsTest, out DateTime parsedValue)
    {
      parsedValue = DateTime.MinValue;
      foreach (CultureInfo culture in _cultures)
      {
        if (DateTime.TryParse(dateAsTest, culture, DateTimeStyles.None, out parsedValue))
          return true;
      }
      return false;
    }

    /// <summary>
    /// DateTimeOffset form of the culture loop, in the same order.
    /// </summary>
    private bool ParseInUnusualWay(string dateAsTest, out DateTimeOffset parsedValue)
    {
      parsedValue = DateTimeOffset.MinValue;
      foreach (CultureInfo culture in _cultures)
      {
        if (DateTimeOffset.TryParse(dateAsTest, culture, DateTimeStyles.None, out parsedValue))
          return true;
      }
      return false;
    }

    /// <summary>
    /// Turns text into bytes: an even-length hex string becomes its byte values, and anything else
    /// becomes ASCII bytes.
    /// </summary>
    private byte[] GetBytesFromString(string stringValue)
    {
      if (string.IsNullOrEmpty(stringValue))
      {
        return new byte[0];
      }

      var stringValue1 = stringValue;
      // Only a lowercase "0x" prefix is removed. It is removed even when the rest is not hex, so
      // "0xyz" yields the ASCII bytes of "yz".
      if (stringValue1.StartsWith("0x"))
        stringValue1 = stringValue1.Remove(0, 2);

      // Each even offset 0, 2, 4 and so on starts a two-character base-16 byte: "0A1B" gives 0x0A
      // and 0x1B. "0x" alone leaves an empty string and gives an empty array.
      if (TryToParseHex(stringValue1))
        return Enumerable
          .Range(0, stringValue1.Length)
          .Where(x => x % 2 == 0)
          .Select(x => System.Convert.ToByte(stringValue1.Substring(x, 2), 16))
          .ToArray();

      // Otherwise default conversion.
      return Encoding.ASCII.GetBytes(stringValue1);
    }

    /// <summary>
    /// Requires an even length and only the characters 0-9, a-f and A-F. An empty string passes.
    /// </summary>
    private bool TryToParseHex(string stringValue)
    {
      if ((stringValue.Count() % 2) != 0)
        return false;

      foreach (char c in stringValue)
        if (!((c >= '0' && c <= '9') || (c >= 'a' && c <= 'f') || (c >= 'A' && c <= 'F')))
          return false;

      return true;
    }
    #endregion
  }
}
