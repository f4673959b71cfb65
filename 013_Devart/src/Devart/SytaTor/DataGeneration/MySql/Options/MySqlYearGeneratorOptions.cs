namespace Devart.SytaTor.DataGeneration.MySql.Options
{
    using System;
    using Devart.SytaTor.DataGeneration;
    using Devart.SytaTor.DataGeneration.Enums;
    using Devart.SytaTor.DataGeneration.Options;

    /// <summary>
    /// Represents options for year generator for MySql server.
    /// </summary>
    [Serializable]
    public class MySqlYearGeneratorOptions : NumericGeneratorOptions<short>
    {
        /// <summary>
        /// These defaults give the four-digit YEAR range 1901..2155. Assign narrows them to 0..99
        /// when the column is declared YEAR(2).
        /// </summary>
        private short minYearValue = 1901;
        private short maxYearValue = 2155;

        /// <summary>
        /// Initializes a new instance of the <see cref="MySqlYearGeneratorOptions"/> class.
        /// </summary>
        public MySqlYearGeneratorOptions()
            : this(null, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MySqlYearGeneratorOptions"/> class.
        /// </summary>
        /// <param name="column">Column</param>
        /// <param name="settings">Settings</param>
        public MySqlYearGeneratorOptions(DgColumn column, DgSettings settings)
            : base(column, settings)
        {
        }

        /// <summary>
        /// Gets numerical type.
        /// </summary>
        public override NumericalType NumericalType
        {
            // Int16 is wide enough for both ranges, since 2155 fits well under 32767.
            get { return NumericalType.Int16; }
        }

        /// <summary>
        /// Gets default max value.
        /// </summary>
        public override short DefaultMaxValue
        {
            // The default range and the allowed range come from the same two fields. A YEAR(2)
            // column therefore defaults to 0..99 rather than to four-digit years.
            get { return this.maxYearValue; }
        }

        /// <summary>
        /// Gets default min value.
        /// </summary>
        public override short DefaultMinValue
        {
            get { return this.minYearValue; }
        }

        /// <summary>
        /// Gets min allowed value.
        /// </summary>
        public override short MinAllowedValue
        {
            get { return this.minYearValue; }
        }

        /// <summary>
        /// Gets max allowed value.
        /// </summary>
        public override short MaxAllowedValue
        {
            get { return this.maxYearValue; }
        }

        /// <summary>
        /// Assigns values to the settings from other instance.
        /// </summary>
        /// <param name="column">Column.</param>
        /// <param name="settings">Settings.</param>
        public override void Assign(DgColumn column, DgSettings settings)
        {
            // The base assignment runs first; the range is then set from the column's declared
            // length. Settings copied from another instance cannot carry over a range that belongs
            // to a different YEAR width.
            base.Assign(column, settings);
            // A length of 2 means YEAR(2), whose values run 0..99. Any other length, including the
            // default 4, uses 1901..2155.
            minYearValue = column.DataType.Length == 2 ? (short)0 : (short)1901;
            maxYearValue = column.DataType.Length == 2 ? (short)99 : (short)2155;
        }
    }
}
