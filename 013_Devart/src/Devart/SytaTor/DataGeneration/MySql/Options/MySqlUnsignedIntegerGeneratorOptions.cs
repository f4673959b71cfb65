/*
 * Describes generation of MySQL unsigned INT values as uint over 0 to uint.MaxValue, which serves
 * as both the default and the allowed bounds.
 */
using System;
using Devart.SytaTor.DataGeneration.Enums;
using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.MySql.Options
{
    [Serializable]
    public class MySqlUnsignedIntegerGeneratorOptions : NumericGeneratorOptions<uint>
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="MySqlUnsignedIntegerGeneratorOptions" /> class.
        /// </summary>
        public MySqlUnsignedIntegerGeneratorOptions() : base(null, null)
        {
        }

        private uint defaultMinValue = 0;

        private uint defaultMaxValue = uint.MaxValue;

        public MySqlUnsignedIntegerGeneratorOptions(DgColumn column, DgSettings settings) : base(column, settings)
        {
            // Only this constructor sets MinValue to 0. The parameterless one calls the base
            // directly and leaves MinValue as the base sets it.
            MinValue = 0;
        }

        public override NumericalType NumericalType => NumericalType.Auto;
        public override uint DefaultMaxValue => defaultMaxValue;
        public override uint DefaultMinValue => defaultMinValue;
        public override uint MinAllowedValue => 0;
        public override uint MaxAllowedValue => uint.MaxValue;
    }
}
