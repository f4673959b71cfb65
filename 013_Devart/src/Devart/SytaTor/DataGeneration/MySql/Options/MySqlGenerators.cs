/*
 * Defines option classes for MySQL data generators. A medium-integer option and a lorem-ipsum text
 * option fit their limits to the column's MySQL type. Geometry options add point, line or polygon
 * count ranges on top of their point and polygon bases. Each geometry class validates the same
 * way: base checks run first and their errors are returned if there are any, then it checks min
 * against the allowed min, max against the allowed max, and min against max. It returns a list
 * holding only the first failure, or null when all checks pass.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Devart.Common;
using Devart.Shell;
using Devart.SytaTor.MySql;
using Devart.SytaTor.DataGeneration.Options;
using Devart.SytaTor.DataGeneration.Interfaces;
using MyDbDataGeneratorSR = Devart.SytaTor.MySql.MySqlDataGeneratorSR;

namespace Devart.SytaTor.DataGeneration.MySql.Options
{
    /// <summary>
    /// Integer options for a MySQL medium-integer column, whose real bounds are set only in Assign.
    /// </summary>
    [Serializable]
    public class MySqlMediumIntegerGeneratorOptions : IntegerGeneratorOptions
    {
        /// <summary>
        /// Until Assign runs, both the defaults and the allowed bounds span the whole Int32 range.
        /// </summary>
        private int defaultMinValue = -2147483648;
        private int defaultMaxValue = 2147483647;

        private int minAllowedValue = -2147483648;
        private int maxAllowedValue = 2147483647;

        public MySqlMediumIntegerGeneratorOptions()
            : this(null, null)
        {
        }

        public MySqlMediumIntegerGeneratorOptions(DgColumn column, DgSettings settings)
            : base(column, settings)
        {
        }

        public override int DefaultMaxValue
        {
            get
            {
                return this.defaultMaxValue;
            }
        }
        public override int DefaultMinValue
        {
            get
            {
                return this.defaultMinValue;
            }
        }

        public override int MinAllowedValue
        {
            get
            {
                return this.minAllowedValue;
            }
        }
        public override int MaxAllowedValue
        {
            get
            {
                return this.maxAllowedValue;
            }
        }

        /// <summary>
        /// Fits the range to the column: a signed column gets -8388608 to 8388607. The min becomes
        /// 0 when IsDefaultMinValueZero holds for the column, and the max becomes 16777215 when the
        /// type helper reports the type unsigned. The two checks are made independently.
        /// </summary>
        public override void Assign(DgColumn column, DgSettings settings)
        {
            // The reset below runs on every Assign, so assigning another column keeps no bounds
            // from the previous one.
            base.Assign(column, settings);

            // Each pair is set together, so the default range always equals the allowed range.
            this.minAllowedValue = this.defaultMinValue = -8388608;
            this.maxAllowedValue = this.defaultMaxValue = 8388607;   

            if (this.IsDefaultMinValueZero(column))
            {
                this.minAllowedValue = this.defaultMinValue = 0;
            }

            // The column must be non-null here because its DataType is read, and the type helper
            // comes from the options' container.
            if (this.Container.Resolve<IDgColumnTypeHelper>().IsUnsigned(column.DataType))
            {                
                this.maxAllowedValue = this.defaultMaxValue = 16777215;
            }

        }
    }

    /// <summary>
    /// Lorem-ipsum text options whose maximum length follows the MySQL text or blob type of the
    /// column.
    /// </summary>
    [Serializable]
    public class MySqlLoremIpsumGeneratorOptions : LoremIpsumGeneratorOptions
    {
        public MySqlLoremIpsumGeneratorOptions()
        {

        }
        public MySqlLoremIpsumGeneratorOptions(IIocContainer container, DgColumn column)
            : base(container, column)
        {

        }
        /// <summary>
        /// The type name is matched ignoring case: TINYTEXT and TINYBLOB are capped at 255, TEXT at
        /// 65535, and MEDIUMTEXT and LONGTEXT share 16777215. Any other type uses the base limit.
        /// </summary>
        protected override int GetMaxStringAllowedLenght(DgColumn column)
        {
            // A null column goes to the base limit before DataType is touched.
            if (null == column) return base.GetMaxStringAllowedLenght(column);
            if (column.DataType.Name.Equals("TINYTEXT", StringComparison.InvariantCultureIgnoreCase) ||
                column.DataType.Name.Equals("TINYBLOB", StringComparison.InvariantCultureIgnoreCase))
            {
                return 255;
            }
            else if (column.DataType.Name.Equals("TEXT", StringComparison.InvariantCultureIgnoreCase))
            {
                return 65535;
            }
            else if (column.DataType.Name.Equals("MEDIUMTEXT", StringComparison.InvariantCultureIgnoreCase) ||
                column.DataType.Name.Equals("LONGTEXT", StringComparison.InvariantCultureIgnoreCase))
            {
                return 16777215;
            }
            return base.GetMaxStringAllowedLenght(column);
        }
    }
    
    /// <summary>
    /// Multi-point options, which add a point-count range to the point options.
    /// </summary>
    [Serializable]
    public class MySqlMultiPointGeneratorOptions : MySqlPointGeneratorOptions
    {
        public MySqlMultiPointGeneratorOptions()
        {

        }
        public MySqlMultiPointGeneratorOptions(IIocContainer container, DgColumn column)
            : base(container, column)
        {
            // Starts the range at its full allowed span, 2 to 10; the parameterless constructor
            // leaves both counts at 0.
            this.MinPointCount = this.MinAllowedPointCount;
            this.MaxPointCount = this.MaxAllowedPointCount;
        }

        /// <summary>
        /// The chosen counts are serialized, while the allowed bounds are constants marked
        /// XmlIgnore and are not written.
        /// </summary>
        public short MinPointCount { get; set; }
        [XmlIgnore]
        public short MinAllowedPointCount { get { return 2; } }
        public short MaxPointCount { get; set; }
        [XmlIgnore]
        public short MaxAllowedPointCount { get { return 10; } }

        /// <summary>
        /// Example: MinPointCount 1 yields only the min error, Min 5 with Max 3 yields only the
        /// ordering error, and Min 2 with Max 10 yields null.
        /// </summary>
        protected sealed override List<Devart.ComponentModel.Runtime.ValidationResult> GetValidateResults()
        {
            List<Devart.ComponentModel.Runtime.ValidationResult> result = base.GetValidateResults();
            // Base errors end the check, so count errors are never reported together with them.
            if (result != null && result.Count > 0)
                return result;

            // The base result may be null, so a fresh list is made for the errors below.
            if (result == null)
                result = new List<Devart.ComponentModel.Runtime.ValidationResult>();

            if (this.MinPointCount < MinAllowedPointCount)
            {
                result.Add(
                       Devart.ComponentModel.Runtime.ValidationResult.CreateError(
                           string.Format(MyDbDataGeneratorSR.ValidationMinPointCannotBeLessThanMinAllowed, MinAllowedPointCount)));
                return result;
            }
			if (this.MaxPointCount > this.MaxAllowedPointCount)
            {
                result.Add(
                    Devart.ComponentModel.Runtime.ValidationResult.CreateError(
                        string.Format(MyDbDataGeneratorSR.ValidationMaxPointCannotBeMoreThanMaxAllowed, this.MaxAllowedPointCount)));
                return result;
            }
            if (this.MinPointCount > this.MaxPointCount)
            {
                result.Add(
                    Devart.ComponentModel.Runtime.ValidationResult.CreateError(
                        string.Format(MyDbDataGeneratorSR.ValidationMinPointLessOrEqualToMaxPoint)));
                return result;
            }
            // Null rather than the empty list signals that every check passed.
            return null;
        }
    }
    
    /// <summary>
    /// Line-string options with a point-count range; validation is left overridable here so
    /// multi-line options can build on it.
    /// </summary>
    [Serializable]
    public class MySqlLineStringGeneratorOptions : MySqlPointGeneratorOptions
    {
        public MySqlLineStringGeneratorOptions()
        {
        }

        public MySqlLineStringGeneratorOptions(IIocContainer container, DgColumn column)
            : base(container, column)
        {
            // Each line starts with 2 to 10 points.
            this.MinPointCount = this.MinAllowedPointCount;
            this.MaxPointCount = this.MaxAllowedPointCount;
        }

        public short MinPointCount { get; set; }
        [XmlIgnore]
        public short MinAllowedPointCount { get { return 2; } }
        public short MaxPointCount { get; set; }
        [XmlIgnore]
        public short MaxAllowedPointCount { get { return 10; } }

        /// <summary>
        /// Same three checks as multi-point; the override is not sealed, and multi-line options
        /// call it before their own checks.
        /// </summary>
        protected override List<Devart.ComponentModel.Runtime.ValidationResult> GetValidateResults()
        {
            List<Devart.ComponentModel.Runtime.ValidationResult> result = base.GetValidateResults();
            if (result != null && result.Count > 0)
                return result;

            if (result == null)
                result = new List<Devart.ComponentModel.Runtime.ValidationResult>();

            if (this.MinPointCount < MinAllowedPointCount)
            {
                result.Add(
                       Devart.ComponentModel.Runtime.ValidationResult.CreateError(
                           string.Format(MyDbDataGeneratorSR.ValidationMinPointCannotBeLessThanMinAllowed, MinAllowedPointCount)));
                return result;
            }
            if (this.MaxPointCount > this.MaxAllowedPointCount)
            {
                result.Add(
                    Devart.ComponentModel.Runtime.ValidationResult.CreateError(
                        string.Format(MyDbDataGeneratorSR.ValidationMaxPointCannotBeMoreThanMaxAllowed, this.MaxAllowedPointCount)));
                return result;
            }
            if (this.MinPointCount > this.MaxPointCount)
            {
                result.Add(
                    Devart.ComponentModel.Runtime.ValidationResult.CreateError(
                        string.Format(MyDbDataGeneratorSR.ValidationMinPointLessOrEqualToMaxPoint)));
                return result;
            }
            // Null means every point-count check passed.
            return null;
        }
    }

    /// <summary>
    /// Multi-line-string options that inherit the per-line point range and add a range for the
    /// number of lines.
    /// </summary>
    [Serializable]
    public class MySqlMultiLineStringGeneratorOptions : MySqlLineStringGeneratorOptions
    {
        public MySqlMultiLineStringGeneratorOptions()
        {

        }
        public MySqlMultiLineStringGeneratorOptions(IIocContainer container, DgColumn column)
            : base(container, column)
        {
            // The base constructor has already set the point counts to 2 to 10; this sets the line
            // counts to the same span.
            this.MinLineCount = this.MinAllowedLineCount;
            this.MaxLineCount = this.MaxAllowedLineCount;
        }

        public short MinLineCount { get; set; }
        [XmlIgnore]
        public short MinAllowedLineCount { get { return 2; } }
        public short MaxLineCount { get; set; }
        [XmlIgnore]
        public short MaxAllowedLineCount { get { return 10; } }

        protected sealed override List<Devart.ComponentModel.Runtime.ValidationResult> GetValidateResults()
        {
            // The base here is the line-string check, so a point-count error is reported before
            // any line count is looked at.
            List<Devart.ComponentModel.Runtime.ValidationResult> result = base.GetValidateResults();
            if (result != null && result.Count > 0)
                return result;

            if (result == null)
                result = new List<Devart.ComponentModel.Runtime.ValidationResult>();

            if (this.MinLineCount < MinAllowedLineCount)
            {
                result.Add(
                       Devart.ComponentModel.Runtime.ValidationResult.CreateError(
                           string.Format(MyDbDataGeneratorSR.ValidationMinLineCannotBeLessThanMinAllowed, MinAllowedLineCount)));
                return result;
            }
            if (this.MaxLineCount > this.MaxAllowedLineCount)
            {
                result.Add(
                    Devart.ComponentModel.Runtime.ValidationResult.CreateError(
                        string.Format(MyDbDataGeneratorSR.ValidationMaxLineCannotBeMoreThanMaxAllowed, this.MaxAllowedLineCount)));
                return result;
            }
            // An inverted line range, such as Min 6 with Max 4, is caught only after both bounds
            // are in range.
            if (this.MinLineCount > this.MaxLineCount)
            {
                result.Add(
                    Devart.ComponentModel.Runtime.ValidationResult.CreateError(
                        string.Format(MyDbDataGeneratorSR.ValidationMinLineLessOrEqualToMaxLine)));
                return result;
            }
            return null;
        }
    }

    /// <summary>
    /// Multi-polygon options adding a polygon-count range on top of the polygon options.
    /// </summary>
    [Serializable]
    public class MySqlMultiPolygonGeneratorOptions : MySqlPolygonGeneratorOptions
    {
        public MySqlMultiPolygonGeneratorOptions()
        {

        }
        public MySqlMultiPolygonGeneratorOptions(IIocContainer container, DgColumn column)
            : base(container, column)
        {
            // Starts at the full allowed span of 2 to 10 polygons.
            this.MinPolygonCount = this.MinAllowedPolygonCount;
            this.MaxPolygonCount = this.MaxAllowedPolygonCount;
        }

        public short MinPolygonCount { get; set; }
        [XmlIgnore]
        public short MinAllowedPolygonCount { get { return 2; } }
        public short MaxPolygonCount { get; set; }
        [XmlIgnore]
        public short MaxAllowedPolygonCount { get { return 10; } }

        protected sealed override List<Devart.ComponentModel.Runtime.ValidationResult> GetValidateResults()
        {
            // Polygon base checks run first, and their errors are returned unchanged.
            List<Devart.ComponentModel.Runtime.ValidationResult> result = base.GetValidateResults();
            if (result != null && result.Count > 0)
                return result;

            if (result == null)
                result = new List<Devart.ComponentModel.Runtime.ValidationResult>();

            if (this.MinPolygonCount < MinAllowedPolygonCount)
            {
                result.Add(
                       Devart.ComponentModel.Runtime.ValidationResult.CreateError(
                           string.Format(MyDbDataGeneratorSR.ValidationMinPolygonCannotBeLessThanMinAllowed, MinAllowedPolygonCount)));
                return result;
            }
            if (this.MaxPolygonCount > this.MaxAllowedPolygonCount)
            {
                result.Add(
                    Devart.ComponentModel.Runtime.ValidationResult.CreateError(
                        string.Format(MyDbDataGeneratorSR.ValidationMaxPolygonCannotBeMoreThanMaxAllowed, this.MaxAllowedPolygonCount)));
                return result;
            }
            if (this.MinPolygonCount > this.MaxPolygonCount)
            {
                result.Add(
                    Devart.ComponentModel.Runtime.ValidationResult.CreateError(
                        string.Format(MyDbDataGeneratorSR.ValidationMinPolygonLessOrEqualToMaxPolygon)));
                return result;
            }
            // Null means every polygon-count check passed.
            return null;
        }
    }
}
