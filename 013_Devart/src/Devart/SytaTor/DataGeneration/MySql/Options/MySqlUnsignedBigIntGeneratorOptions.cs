/*
 * Describes generation of MySQL unsigned BIGINT values as ulong over the full range 0 to
 * ulong.MaxValue. That range serves as both the default and the allowed bounds, and the numeric
 * type is left at Auto.
 */
using System;
using Devart.SytaTor.DataGeneration.Enums;
using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.MySql.Options
{
    [Serializable]
    public class MySqlUnsignedBigIntGeneratorOptions : NumericGeneratorOptions<ulong>
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="MySqlUnsignedBigIntGeneratorOptions" /> class.
        /// </summary>
        public MySqlUnsignedBigIntGeneratorOptions() : base(null, null)
        {
        }

        public MySqlUnsignedBigIntGeneratorOptions(DgColumn column, DgSettings settings) : base(column, settings)
        {
        }

        /// <summary>
        /// These fields are never reassigned in this class, so the defaults always match the
        /// allowed bounds.
        /// </summary>
        private ulong defaultMinValue = 0;

        private ulong defaultMaxValue = ulong.MaxValue;

        public override NumericalType NumericalType => NumericalType.Auto;
        public override ulong DefaultMaxValue => defaultMaxValue;
        public override ulong DefaultMinValue => defaultMinValue;
        public override ulong MinAllowedValue => 0;
        public override ulong MaxAllowedValue => ulong.MaxValue;
    }
}
