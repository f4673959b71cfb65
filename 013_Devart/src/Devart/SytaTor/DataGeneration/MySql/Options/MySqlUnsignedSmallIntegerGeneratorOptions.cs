/*
 * Describes generation of MySQL unsigned SMALLINT values as ushort, with the default and allowed
 * ranges both 0 to 65535 (ushort.MaxValue).
 */
using System;
using Devart.SytaTor.DataGeneration.Enums;
using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.MySql.Options
{
    [Serializable]
    public class MySqlUnsignedSmallIntegerGeneratorOptions : NumericGeneratorOptions<ushort>
    {
        /// <summary>
        /// Chains to the column constructor with a null column and null settings.
        /// </summary>
        public MySqlUnsignedSmallIntegerGeneratorOptions() : this(null, null)
        {
        }

        private ushort defaultMinValue = 0;

        public MySqlUnsignedSmallIntegerGeneratorOptions(DgColumn column, DgSettings settings) : base(column, settings)
        {
        }

        public override NumericalType NumericalType => NumericalType.Auto;
        public override ushort DefaultMaxValue => ushort.MaxValue;
        public override ushort DefaultMinValue => defaultMinValue;
        public override ushort MinAllowedValue => 0;
        public override ushort MaxAllowedValue => ushort.MaxValue;
    }
}
