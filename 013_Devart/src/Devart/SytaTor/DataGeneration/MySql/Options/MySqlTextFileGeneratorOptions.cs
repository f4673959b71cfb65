/*
 * Caps the length of strings drawn from a text file by MySQL column type name, compared
 * case-insensitively. TINYTEXT and TINYBLOB get 255, TEXT 65535, and MEDIUMTEXT and LONGTEXT
 * 16777215; every other type, JSON included, takes the base limit.
 */
using System;
using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.MySql.Options
{
    [Serializable]
    public class MySqlTextFileGeneratorOptions : TextFileGeneratorOptions
    {
        public MySqlTextFileGeneratorOptions() : this(null, null)
        {
        }

        public MySqlTextFileGeneratorOptions(DgColumn column, DgSettings settings) : base(column, settings)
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


            // Both names return the same value, so a LONGTEXT column gets the same cap as a
            // MEDIUMTEXT one.
            if (column.DataType.Name.Equals("MEDIUMTEXT", StringComparison.InvariantCultureIgnoreCase) ||
                column.DataType.Name.Equals("LONGTEXT", StringComparison.InvariantCultureIgnoreCase))
            {
                return 16777215;
            }

            // CHAR, VARCHAR and other unmatched types reach here, so their limit comes from the
            // base class's rule for the column.
            return base.GetMaxStringAllowedLenght(column);
        }
    }
}
