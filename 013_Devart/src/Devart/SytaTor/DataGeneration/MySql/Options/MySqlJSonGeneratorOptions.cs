/*
 * Caps generated JSON string length by MySQL column type, matching the type name
 * case-insensitively and falling back to the base limit for any other type. An instance can be
 * built with or without a column and settings.
 */
using System;
using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.MySql.Options
{
    [Serializable]
    public class MySqlJSonGeneratorOptions : JSonGeneratorOptions
    {
        public MySqlJSonGeneratorOptions() : this(null, null)
        {
        }

        public MySqlJSonGeneratorOptions(DgColumn column, DgSettings settings) : base(column, settings)
        {
        }

        protected override int GetMaxStringAllowedLenght(DgColumn column)
        {
            // The caps are powers of two minus one: 255 is 2^8−1 here, 65535 is 2^16−1 and
            // 16777215 is 2^24−1 below.
            if (column.DataType.Name.Equals("TINYTEXT", StringComparison.InvariantCultureIgnoreCase) ||
                column.DataType.Name.Equals("TINYBLOB", StringComparison.InvariantCultureIgnoreCase))
            {
                return 255;
            }


            if (column.DataType.Name.Equals("TEXT", StringComparison.InvariantCultureIgnoreCase))
            {
                return 65535;
            }


            if (column.DataType.Name.Equals("MEDIUMTEXT", StringComparison.InvariantCultureIgnoreCase) ||
                column.DataType.Name.Equals("LONGTEXT", StringComparison.InvariantCultureIgnoreCase))
            {
                return 16777215;
            }

            // A JSON column gets 1073741824, which is 2^30 and the largest cap this method
            // returns.
            if (column.DataType.Name.Equals("JSON", StringComparison.InvariantCultureIgnoreCase))
            {
                return 1073741824;
            }

            return base.GetMaxStringAllowedLenght(column);
        }
    }
}
