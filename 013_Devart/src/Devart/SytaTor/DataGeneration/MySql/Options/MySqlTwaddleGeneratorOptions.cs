/*
 * Caps the length of generated filler text by MySQL column type name, compared case-insensitively.
 * TINYTEXT and TINYBLOB get 255, TEXT 65535, and MEDIUMTEXT and LONGTEXT 16777215; any other type
 * takes the base limit.
 */
using System;
using Devart.SytaTor.DataGeneration.Options;
using Devart.Shell;

namespace Devart.SytaTor.DataGeneration.MySql.Options
{
    [Serializable]
    public class MySqlTwaddleGeneratorOptions : TwaddleGeneratorOptions
    {
        public MySqlTwaddleGeneratorOptions() : this(null, null)
        {
        }

        /// <summary>
        /// Unlike the other options classes here, this constructor takes an IoC container and a
        /// column, with no settings.
        /// </summary>
        public MySqlTwaddleGeneratorOptions(IIocContainer container, DgColumn column) : base(container, column)
        {
        }

        protected override int GetMaxStringAllowedLenght(DgColumn column)
        {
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

            // JSON has no case here, so a JSON column takes the base limit.
            return base.GetMaxStringAllowedLenght(column);
        }
    }
}
