/*
 * Holds the options for generating MySQL TIMESTAMP values as a date range plus a time-of-day
 * window and a millisecond fraction. Assign reads the column and sets the allowed date bounds and
 * the fraction ceiling, and the Scale setter recomputes that ceiling through
 * SetMaxAllowedFraction. The IMinMaxValueOptions members join date, time and fraction into one
 * DateTime, and split one back into those three parts. Validation adds its own range checks only
 * after the base checks pass.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Devart.ComponentModel.Runtime;
using Devart.SytaTor.DataGeneration.Enums;
using Devart.SytaTor.DataGeneration.Extentions;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.MySql.Options
{
    [Serializable]
    public class MySqlTimestampGeneratorOptions : DateGeneratorOptions, ITimeFractionOptions, IPrecisionScaleOptions, ITimeOptions, IMinMaxValueOptions
    {
        /// <summary>
        /// The parameterless path skips the column constructor's time and fraction setup and only
        /// fixes the fraction ceiling at 999.
        /// </summary>
        public MySqlTimestampGeneratorOptions() : base(null, null)
        {
            MaxAllowedFraction = 999;
        }

        public MySqlTimestampGeneratorOptions(DgColumn column, DgSettings settings) : base(column, settings)
        {
            // DefaultMaxFraction reads MaxAllowedFraction when it is called, so MaxFraction takes
            // the ceiling as it stands now. It does not follow later Scale changes.
            MaxFraction = DefaultMaxFraction;
            IsRandomizeTime = IsRandomizeFraction = true;
            // The time window runs from one second past midnight to 23:59:59, and both time and
            // fraction start randomized.
            MinTime = new TimeSpan(0, 0, 1);
            MaxTime = new TimeSpan(23, 59, 59);
            MinFraction = DefaultMinFraction;
            MaxFraction = DefaultMaxFraction;
        }

        /// <summary>
        /// Steps run from one second up to 32767 days plus 23:59:59.
        /// </summary>
        public override object MinIncrement => new TimeSpan(0, 0, 0, 1);
        public override object MaxIncrement => new TimeSpan(32767, 23, 59, 59);

        public decimal MinFraction { get; set; }

        public decimal MaxFraction { get; set; }

        public decimal MinAllowedFraction => 0.0M;

        public decimal MaxAllowedFraction { get; set; }

        public decimal DefaultMinFraction => MinAllowedFraction;

        public decimal DefaultMaxFraction => MaxAllowedFraction;

        public bool IsRandomizeFraction { get; set; }

        /// <summary>
        /// Setting Scale also resets MaxAllowedFraction, so set Scale before reading the fraction
        /// ceiling.
        /// </summary>
        private int scale;
        public  int Scale
        {
            get => scale;
            set
            {
                scale = value;
                SetMaxAllowedFraction(scale);
            }
        }

        public int Precision { get; set; }

        private static DateTime minAllowedDateTime = new DateTime(1971, 1, 1);
        private static DateTime maxAllowedDateTime = new DateTime(2038, 1, 19, 3, 14, 7, 999);

        [XmlIgnore]
        public TimeSpan MinTime { get; set; }

        [XmlIgnore]
        public TimeSpan MaxTime { get; set; }

        public bool IsRandomizeTime { get; set; }

        public TimePrecision TimePrecision => TimePrecision.Millisecond;

        /// <summary>
        /// MinTime and MaxTime are XML-ignored. These properties carry them as long tick counts
        /// under the element names MinTime and MaxTime, and setting one rebuilds the TimeSpan.
        /// </summary>
        [XmlElement("MaxTime")]
        public long MaxTimeTicks
        {
            get => MaxTime.Ticks;
            set => MaxTime = new TimeSpan(value);
        }

        [XmlElement("MinTime")]
        public long MinTimeTicks
        {
            get => MinTime.Ticks;
            set => MinTime = new TimeSpan(value);
        }

        public override void Assign(DgColumn column, DgSettings settings)
        {
            base.Assign(column, settings);
            // These run after base.Assign, so they replace whatever bounds the base chose. Only
            // the date parts are kept, with SetTime(0, 0, 0) applied, while DefaultMinDate keeps
            // the full lower value.
            MinAllowedDate = minAllowedDateTime.SetTime(0, 0, 0);
            MaxAllowedDate = maxAllowedDateTime.SetTime(0, 0, 0);

            DefaultMinDate = minAllowedDateTime;

            this.ApplyColumnDateTimeSettings(column);

            // Precision and Scale both come from the column's precision, and a missing value gives
            // 0. For example, precision 6 gives Scale 6, which SetMaxAllowedFraction caps at 3
            // digits.
            Precision = column.DataType.Precision ?? 0;
            Scale = column.DataType.Precision ?? 0;
            SetMaxAllowedFraction(Scale);
        }

        object IMinMaxValueOptions.MinValue
        {
            // Builds the value from MinDate's year, month and day, MinTime's hours, minutes and
            // seconds, and MinFraction as milliseconds. The int cast drops any decimal part, so
            // 10:20:30 with fraction 123.9 gives 10:20:30.123.
            get
            {
                return new DateTime(MinDate.Year, MinDate.Month, MinDate.Day, MinTime.Hours, MinTime.Minutes,
                    MinTime.Seconds, (int)MinFraction);
            }
            // Converts the incoming value with Convert.ToDateTime and splits it into the date, a
            // time of day passed through SetMilliseconds(0), and the millisecond count as the
            // fraction.
            set
            {
                var v = Convert.ToDateTime(value);
                MinDate = v.Date;

                MinTime = v.TimeOfDay.SetMilliseconds(0);

                MinFraction = v.Millisecond;
            }
        }

        object IMinMaxValueOptions.MaxValue
        {
            get
            {
                return new DateTime(MaxDate.Year, MaxDate.Month, MaxDate.Day, MaxTime.Hours, MaxTime.Minutes,
                    MaxTime.Seconds, (int)MaxFraction);
            }
            set
            {
                var v = Convert.ToDateTime(value);
                MaxDate = v.Date;

                MaxTime = v.TimeOfDay.SetMilliseconds(0);

                MaxFraction = v.Millisecond;
            }
        }

        object IMinMaxValueOptions.MinAllowedValue => MinAllowedDate;
        object IMinMaxValueOptions.MaxAllowedValue => MaxAllowedDate;

        protected sealed override List<ValidationResult> GetValidateResults()
        {
            // Base errors come back unchanged, so the checks below run only when the base found
            // nothing.
            var results = base.GetValidateResults();

            if (results != null && results.Count > 0)
                return results;

            results = results ?? new List<ValidationResult>();

            // The checks apply only to a user-defined range and stop at the first failure. They
            // run in this order: min after max, then max above the allowed date, then min below
            // it.
            if (DateTimeRange == DateTimeRangeType.UserDefined)
            {
                // Check min max time

                var minTime = MinDate.SetTime(MinTime.Hours, MinTime.Minutes,
                    MinTime.Seconds);
                var maxTime = MaxDate.SetTime(MaxTime.Hours, MaxTime.Minutes,
                    MaxTime.Seconds);

                // Full date-times are compared, so equal dates still fail when MinTime is later
                // than MaxTime.
                if (minTime > maxTime)
                {
                    results.Add(ValidationResult.CreateError(
                        DataGeneratorSR.ValidationMinDateMustBeLessOrEqualToTheMaxDate));
                    return results;
                }

                if (MaxDate > MaxAllowedDate)
                {
                    results.Add(ValidationResult.CreateError(
                        DataGeneratorSR.ValidationMaxCannotBeMoreThanMaxAllowed));
                    return results;
                }

                if (MinDate < MinAllowedDate)
                {
                    results.Add(ValidationResult.CreateError(
                        DataGeneratorSR.ValidationMinCannotBeLessThanMinAllowed));
                    return results;
                }
            }

            // With no error the method returns null, not an empty list.
            return null;
        }

        private void SetMaxAllowedFraction(int scale)
        {
            // The fraction has at most three digits, so a scale of 6 is treated as 3 while a scale
            // of 2 stays 2.
            var precision = scale <= 3 ? scale : 3;
            MaxAllowedFraction = MathHelper.GetMaxDecimal(precision);
        }
    }
}
