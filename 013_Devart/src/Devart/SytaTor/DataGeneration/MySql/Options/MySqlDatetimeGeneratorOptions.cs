/*
 * Options for MySQL DATETIME columns, split into a date range, a time-of-day range and a
 * millisecond fraction range. IMinMaxValueOptions joins the three parts into one DateTime and
 * splits one back into them. Assign reads the column's precision and caps the fraction limit at
 * three digits. Validation checks the combined hard-value range against the allowed dates.
 */
using Devart.SytaTor.DataGeneration.Enums;
using Devart.SytaTor.DataGeneration.Extentions;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;
using Devart.ComponentModel.Runtime;
using Devart.SytaTor.DataGeneration.MySql.Options;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Devart.SytaTor.DataGeneration.MySql.Generators.Base;
using Devart.Shell;
using Devart.SytaTor.MySql;

namespace Devart.SytaTor.DataGeneration.MySql.Options
{
    [Serializable]
	public class MySqlDateTimeGeneratorOptions : DateGeneratorOptions, ITimeFractionOptions, IPrecisionScaleOptions,
		ITimeOptions, IMinMaxValueOptions
	{
		public MySqlDateTimeGeneratorOptions()
			: base(null, null)
		{
			// Without a column, the fraction limit starts at 999 until Assign or the Scale setter
			// recomputes it.
			MaxAllowedFraction = 999;
		}

		public MySqlDateTimeGeneratorOptions(DgColumn column, DgSettings settings)
			: base(column, settings)
		{
			// Default ranges: random time between 00:00:01 and 23:59:59, and random fraction
			// between the current allowed minimum and maximum.
			MaxFraction = DefaultMaxFraction;
			IsRandomizeTime = IsRandomizeFraction = true;
			MinTime = new TimeSpan(0, 0, 1);
			MaxTime = new TimeSpan(23, 59, 59);
			MinFraction = DefaultMinFraction;
			MaxFraction = DefaultMaxFraction;
		}

		public decimal MinFraction { get; set; }
		public decimal MaxFraction { get; set; }
		public decimal MinAllowedFraction { get { return decimal.Zero; } }
		public decimal MaxAllowedFraction { get; set; }

		public decimal DefaultMinFraction
		{
			get { return MinAllowedFraction; }
		}
		public decimal DefaultMaxFraction
		{
			get { return MaxAllowedFraction; }
		}
		public bool IsRandomizeFraction { get; set; }
		private int scale;
		/// <summary>
		/// Setting Scale also recomputes MaxAllowedFraction, so the limit always follows the latest
		/// scale.
		/// </summary>
		public int Scale
		{
			get { return scale; }
			set
			{
				scale = value;
				this.SetMaxAllowedFraction(scale);
			}
		}
		public int Precision { get; set; }
		static System.DateTime minAllowedDateTime = new System.DateTime(1000, 1, 1);
		static System.DateTime maxAllowedDateTime = new System.DateTime(9999, 12, 31);

		public override object MinIncrement
		{
			get { return new TimeSpan(0, 0, 0, 1); }
		}
		public override object MaxIncrement
		{
			get { return new TimeSpan(32767, 23, 59, 59); }
		}

		/// <summary>
		/// TimeSpan values are not written to XML directly; they travel through the tick properties
		/// below under the element names MinTime and MaxTime.
		/// </summary>
		[XmlIgnore]
		public TimeSpan MinTime { get; set; }
		[XmlIgnore]
		public TimeSpan MaxTime { get; set; }
		public bool IsRandomizeTime { get; set; }
		public TimePrecision TimePrecision { get { return TimePrecision.Seconds; } }

		[XmlElement("MaxTime")]
		public long MaxTimeTicks
		{
			get { return MaxTime.Ticks; }
			set { MaxTime = new TimeSpan(value); }
		}

		[XmlElement("MinTime")]
		public long MinTimeTicks
		{
			get { return MinTime.Ticks; }
			set { MinTime = new TimeSpan(value); }
		}

		/// <summary>
		/// The getter uses MinFraction as milliseconds, so the fraction must lie in 0..999 or the
		/// DateTime constructor throws ArgumentOutOfRangeException.
		/// </summary>
		object IMinMaxValueOptions.MinValue
		{
			get
			{
				return new DateTime(MinDate.Year, MinDate.Month, MinDate.Day, MinTime.Hours, MinTime.Minutes, MinTime.Seconds, (int)MinFraction);
			}
			// Splits the value, e.g. a time of 10:15:30.250 gives MinTime 10:15:30 and MinFraction
			// 250, with the date part in MinDate.
			set
			{
				DateTime val = System.Convert.ToDateTime(value);
				MinDate = val.Date;
				MinTime = val.TimeOfDay.SetMilliseconds(0);
				MinFraction = val.Millisecond;
			}
		}
		object IMinMaxValueOptions.MaxValue
		{
			get
			{
				return new DateTime(MaxDate.Year, MaxDate.Month, MaxDate.Day, MaxTime.Hours, MaxTime.Minutes, MaxTime.Seconds, (int)MaxFraction);
			}
			set
			{
				DateTime val = System.Convert.ToDateTime(value);
				MaxDate = val.Date;
				MaxTime = val.TimeOfDay.SetMilliseconds(0);
				MaxFraction = val.Millisecond;
			}
		}
		/// <summary>
		/// The allowed bounds are dates only; time and fraction are not part of them.
		/// </summary>
		object IMinMaxValueOptions.MinAllowedValue { get { return MinAllowedDate; } }
		object IMinMaxValueOptions.MaxAllowedValue { get { return MaxAllowedDate; } }

		/// <summary>
		/// Precision and Scale are both taken from the column's precision; a missing precision
		/// gives 0 and so a fraction limit of zero digits.
		/// </summary>
		public override void Assign(DgColumn column, DgSettings settings)
		{
			base.Assign(column, settings);
			this.InitializeDateTimeRangeForSystemValue(column);
			Precision = column.DataType.Precision ?? 0;
			Scale = column.DataType.Precision ?? 0;
			this.SetMaxAllowedFraction(Scale);
		}

		/// <summary>
		/// Base errors are returned first. Then, for hard values only, the checks stop at the first
		/// error in this order: min after max, max above the allowed date, min below the allowed
		/// date. When nothing fails, the method returns null, not an empty list.
		/// </summary>
		protected sealed override List<ValidationResult> GetValidateResults()
		{
			var result = base.GetValidateResults() ?? new List<ValidationResult>();
			if (result != null && result.Count > 0)
			{
				return result;
			}
			if (this.DateTimeRange == DateTimeRangeType.HardValue)
			{
				// Fractions are left out of the order comparison; only date plus whole seconds are
				// compared.
				var minValue = this.MinDate.SetTime(this.MinTime.Hours, this.MinTime.Minutes, this.MinTime.Seconds, 0);
				var maxValue = this.MaxDate.SetTime(this.MaxTime.Hours, this.MaxTime.Minutes, this.MaxTime.Seconds, 0);
				if (minValue > maxValue)
				{
					result.Add(ValidationResult.CreateError(DataGeneratorSR.ValidationMinDateMustBeLessOrEqualToTheMaxDate));
					return result;
				}
				if (this.MaxDate > this.MaxAllowedDate)
				{
					result.Add(ValidationResult.CreateError(DataGeneratorSR.ValidationMaxCannotBeMoreThanMaxAllowed));
					return result;
				}
				if (this.MinDate < this.MinAllowedDate)
				{
					result.Add(ValidationResult.CreateError(DataGeneratorSR.ValidationMinCannotBeLessThanMinAllowed));
					return result;
				}
			}
			return null;
		}

		/// <summary>
		/// The digit count passed to GetMaxDecimal is at most 3: scale 6 gives 3 and scale 2 gives
		/// 2.
		/// </summary>
		private void SetMaxAllowedFraction(int scale)
		{
			int size = scale <= 3 ? scale : 3;
			MaxAllowedFraction = MathHelper.GetMaxDecimal(size);
		}
	}
}
