/*
 * Tailors weighted-list option editing to MySQL column types. It picks the default value for a new
 * list entry from the column type name, passes geometry values through when they are strings, and
 * makes BIT columns read-only. Both constructors obtain an IDgColumnTypeHelper, either from the
 * options' container or from the given resolver. The helper tells signed integer columns from
 * unsigned ones. Type names not listed here fall through to the base class.
 */
using System;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;
using Devart.SytaTor.DataGeneration.Views;
using Devart.Shell;

namespace Devart.SytaTor.DataGeneration.Views
{
    internal class MySqlWeightedListOptionsViewModel : WeightedListOptionsViewModel
    {
        private readonly IDgColumnTypeHelper _helper;

        public MySqlWeightedListOptionsViewModel(IGeneratorOptions generatorOptions, DgSettings dgSettings)
            : base(generatorOptions, dgSettings)
        {
            // Throws InvalidCastException if the options are an IGeneratorOptions implementation
            // other than GeneratorOptions.
            _helper = ((GeneratorOptions) generatorOptions).Container.Resolve<IDgColumnTypeHelper>();
        }

        public MySqlWeightedListOptionsViewModel(IIocContainer resolver, IGeneratorOptions generatorOptions) : base(
            resolver, generatorOptions)
        {
            _helper = resolver.Resolve<IDgColumnTypeHelper>();
        }

        public override object GetNewWeightedListValue(DgColumnType columnType)
        {
            // A string switch is ordinal and case-sensitive, so a name such as "int" falls to the
            // base method, unlike the case-insensitive check in IsReadOnlyColumn.
            switch (columnType.Name)
            {
                case "BOOL":
                case "TINYINT":
                    return _helper.IsUnsigned(columnType) ? (short) 0 : (sbyte) 0;
                case "SMALLINT":
                    return (short) 0;
                case "MEDIUMINT":
                case "INT":
                    // MEDIUMINT and INT both box an int 0.
                    return 0;
                case "BIGINT":
                    // The signed branch yields long 0 and the unsigned branch yields ulong 0.
                    return _helper.IsUnsigned(columnType) ? (object) (ulong) 0 : (long) 0;
                case "FLOAT":
                    return 0f;
                case "DOUBLE":
                    return 0d;
                case "DECIMAL":
                case "NUMERIC":
                    return 0.0M;
                case "TIME":
                {
                    // Keeps only the current time of day in whole seconds; for example,
                    // 14:05:09.731 becomes 14:05:09.
                    var now = DateTime.Now;
                    return new TimeSpan(now.Hour, now.Minute, now.Second);
                }
                case "DATE":
                case "DATETIME":
                    // DATE also gets the full current timestamp, time of day included.
                    return DateTime.Now;
                case "BLOB":
                case "TINYBLOB":
                case "LONGBLOB":
                case "VARBINARY":
                case "BINARY":
                case "MEDIUMBLOB":
                    // Convert.ToByte('0') gives the character's code, byte 48, not the number 0.
                    return Convert.ToByte('0');
                default:
                    return base.GetNewWeightedListValue(columnType);
            }
        }

        /// <summary>
        /// Geometry values stay unchanged only when they are already strings. Null and other types
        /// go to the base conversion.
        /// </summary>
        public override object ConvertValue(DgColumnType dataType, object value) => dataType.Name switch
        {
            "LINESTRING" or 
            "MULTIPOINT" or 
            "MULTILINESTRING" or 
            "POINT" or 
            "POLYGON" or 
            "MULTIPOLYGON" or 
            "GEOMETRYCOLLECTION" or
            "GEOMCOLLECTION" or
            "GEOMETRY" => (value as string ?? base.ConvertValue(dataType, value)),
            _ => base.ConvertValue(dataType, value)
        };

        /// <summary>
        /// The match ignores case. A null ColumnType compares as null and yields false.
        /// </summary>
        public override bool IsReadOnlyColumn => string.Equals(ColumnType?.Name, "BIT", StringComparison.OrdinalIgnoreCase);
    }
}
