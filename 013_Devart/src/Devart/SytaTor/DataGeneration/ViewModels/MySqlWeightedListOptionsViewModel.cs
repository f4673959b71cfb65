/*
 * Supplies MySQL-specific values for the weighted-list generator options. GetNewWeightedListValue
 * picks the starting value for a new list entry from the column type name, and ConvertValue keeps
 * spatial-type values that are already strings. Type names not matched here fall back to the base
 * view model. Both constructors resolve a column type helper from the options' container, which is
 * used to check whether integer types are unsigned.
 */
using System;

using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;
using Devart.SytaTor.DataGeneration.Views;
using Devart.Shell;

namespace Devart.SytaTor.DataGeneration.ViewModels
{
  /// <exclude />
  internal class MySqlWeightedListOptionsViewModel : WeightedListOptionsViewModel
  {
    public MySqlWeightedListOptionsViewModel(IGeneratorOptions options, DgSettings parentSettings)
      : base(options, parentSettings)
    {
      // The cast needs options to be a GeneratorOptions, and any other implementation throws
      // InvalidCastException.
      this.dbColumnTypeHelper = ((GeneratorOptions)options).Container.Resolve<IDgColumnTypeHelper>();
    }

    public MySqlWeightedListOptionsViewModel(IGeneratorOptions options)
      : base(options)
    {
      this.dbColumnTypeHelper = ((GeneratorOptions)options).Container.Resolve<IDgColumnTypeHelper>();
    }

    public override object GetNewWeightedListValue(DgColumnType columnType)
    {
      // Matching is on the exact uppercase type name, so lowercase names reach the default branch.
      switch (columnType.Name)
      {
        case "TINYINT":
        case "BOOL":
          return dbColumnTypeHelper.IsUnsigned(columnType) ? (Int16)0 : (Int16)0;
        case "SMALLINT":
          return (Int16)0;
        case "INT":
        case "MEDIUMINT":
          return (Int32)0;
        case "BIGINT":
          // An unsigned BIGINT gets a UInt64 zero, so the value's type covers the column's
          // unsigned range.
          return dbColumnTypeHelper.IsUnsigned(columnType) ? (UInt64)0 : (Int64)0;
        case "FLOAT":
          return (Single)0;
        case "DOUBLE":
          return (Double)0;
        case "DECIMAL":
        case "NUMERIC":
          return 0.0M;
        case "TIME":
          // Takes the current time of day to whole seconds, so milliseconds are dropped.
          return new TimeSpan(DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
        case "DATE":
        case "DATETIME":
          return DateTime.Now;
        case "BINARY":
        case "VARBINARY":
        case "TINYBLOB":
        case "BLOB":
        case "MEDIUMBLOB":
        case "LONGBLOB":
          // Converts the character '0' to its character code, so the value is 48, not zero.
          return Convert.ToByte('0');
        default:
          return base.GetNewWeightedListValue(columnType);
      }
    }

    public override object ConvertValue(DgColumnType columnType, object value)
    {
      switch (columnType.Name)
      {
        case "POINT":
        case "GEOMETRY":
        case "LINESTRING":
        case "POLYGON":
        case "MULTIPOINT":
        case "MULTILINESTRING":
        case "MULTIPOLYGON":
        case "GEOMETRYCOLLECTION":
        case "GEOMCOLLECTION":
          string stringValue = value as string;
          return (stringValue != null) ? (stringValue) : base.ConvertValue(columnType, value);
        default:
          return base.ConvertValue(columnType, value);
      }
    }

    private IDgColumnTypeHelper dbColumnTypeHelper;
  }
}
