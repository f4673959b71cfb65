namespace Devart.SytaTor.DataGeneration.MySql.Options
{
    using System;
    using Devart.SytaTor.DataGeneration;
    using Devart.SytaTor.DataGeneration.Options;
    using Devart.Shell;

    /// <summary>
    /// Represents options for varchar column generator for MySql server.
    /// </summary>
    [Serializable]
    public class MySqlVarcharGeneratorOptions : StringGeneratorOptions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MySqlVarcharGeneratorOptions"/> class.
        /// </summary>
        public MySqlVarcharGeneratorOptions()
            : this(null, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MySqlVarcharGeneratorOptions"/> class.
        /// </summary>
        /// <param name="container">Container.</param>
        /// <param name="column">Column</param>
        public MySqlVarcharGeneratorOptions(IIocContainer container, DgColumn column)
            : base(container, column)
        {
        }

        /// <summary>Returns allowed maximum length for column.</summary>
        /// <param name="column">Column to get length for.</param>
        /// <returns>Integer value.</returns>
        protected override int GetMaxStringAllowedLenght(DgColumn column)
        {
            // Names are compared case-insensitively, so "tinytext" and "TinyText" both hit this
            // branch. TINYBLOB shares the TINYTEXT limit; other BLOB sizes fall through to the
            // base limit.
            if (column.DataType.Name.Equals("TINYTEXT", StringComparison.InvariantCultureIgnoreCase) || column.DataType.Name.Equals("TINYBLOB", StringComparison.InvariantCultureIgnoreCase))
            {
                return 255;
            }

            // TEXT is capped at 65535 (2^16 - 1), the largest value a two-byte length prefix can
            // hold.
            if (column.DataType.Name.Equals("TEXT", StringComparison.InvariantCultureIgnoreCase))
            {
                return 65535;
            }

            // MEDIUMTEXT and LONGTEXT both get 16777215 (2^24 - 1). LONGTEXT is held to the
            // MEDIUMTEXT size here, so generated strings stay within the int range.
            if (column.DataType.Name.Equals("MEDIUMTEXT", StringComparison.InvariantCultureIgnoreCase) || column.DataType.Name.Equals("LONGTEXT", StringComparison.InvariantCultureIgnoreCase))
            {
                return 16777215;
            }

            // Any other type, including VARCHAR, uses the base rule. That rule presumably derives
            // the limit from the column's declared length.
            return base.GetMaxStringAllowedLenght(column);
        }
    }
}
