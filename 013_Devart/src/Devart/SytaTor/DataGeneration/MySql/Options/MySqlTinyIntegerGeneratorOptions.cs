/*
 * Sets the value range for MySQL TINYINT columns, generated as short. The range starts at −128 to
 * 127, and Assign narrows or shifts it from the column's precision, auto-increment flag and
 * signedness.
 */
using System;
using System.Xml.Serialization;
using Devart.SytaTor.DataGeneration.Enums;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;
using Devart.Shell;

namespace Devart.SytaTor.DataGeneration.MySql.Options
{
    [Serializable]
    public class MySqlTinyIntegerGeneratorOptions : NumericGeneratorOptions<short>
    {
        public MySqlTinyIntegerGeneratorOptions() : this(null, null)
        {
        }

        /// <summary>
        /// Field initializers run before the base constructor, so these bounds are already in place
        /// for any virtual call made during construction. Assign may overwrite them.
        /// </summary>
        private short minAllowedValue = -128;
        private short defaultMinValue = -128;
        private short maxAllowedValue = 127;
        private short defaultMaxValue = 127;

        public MySqlTinyIntegerGeneratorOptions(DgColumn column, DgSettings settings) : base(column, settings)
        {
        }

        [XmlIgnore] public override NumericalType NumericalType => NumericalType.Auto;

        [XmlIgnore] public override short DefaultMaxValue => defaultMaxValue;

        [XmlIgnore] public override short DefaultMinValue => defaultMinValue;

        [XmlIgnore] public override short MinAllowedValue => minAllowedValue;

        [XmlIgnore] public override short MaxAllowedValue => maxAllowedValue;

        [XmlIgnore] public override object MinIncrement => 1;

        public override void Assign(DgColumn column, DgSettings settings)
        {
            base.Assign(column, settings);

            // Precision 1 is the TINYINT(1) form MySQL uses for BOOL. It limits both the allowed
            // and default range to 0 and 1 and skips the other checks.
            if (column.DataType.Precision == 1)
            {
                defaultMinValue = minAllowedValue = 0;
                defaultMaxValue = maxAllowedValue = 1;
            }
            else
            {
                if (IsDefaultMinValueZero(column))
                    defaultMinValue = minAllowedValue = 0;

                // Auto-increment raises only the default minimum to 1; the allowed minimum stays
                // as set above.
                if (column.IsAutoIncrement)
                    defaultMinValue = 1;

                // Unsigned columns raise both maxima to 255. For example, an unsigned
                // auto-increment column whose minimum was zeroed ends with allowed 0 to 255 and
                // default 1 to 255.
                if (Container.Resolve<IDgColumnTypeHelper>().IsUnsigned(column.DataType))
                    defaultMaxValue = maxAllowedValue = 255;
            }
        }
    }
}
