using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Devart.ComponentModel.Runtime;
using Devart.SytaTor.DataGeneration.Enums;
using Devart.SytaTor.DataGeneration.Interfaces;

namespace Devart.SytaTor.DataGeneration.Options
{
	/// <summary>
	/// Times of day from MinTime to MaxTime (whole seconds), with milliseconds from MinFraction to MaxFraction
	/// when the column keeps fractions of a second (MaxAllowedFraction above zero).
	/// </summary>
	[Serializable]
	public class TimeGeneratorOptions : GeneratorOptions, ITimeOptions, ITimeFractionOptions, IPrecisionScaleOptions
	{
		public TimeGeneratorOptions()
		{
		}

		public TimeGeneratorOptions(DgColumn column, DgSettings settings)
			: base(column, settings)
		{
			MaxFraction = MaxAllowedFraction;
		}

		[XmlIgnore]
		public TimeSpan MinTime { get; set; } = TimeSpan.Zero;

		[XmlIgnore]
		public TimeSpan MaxTime { get; set; } = new TimeSpan(23, 59, 59);

		/// <summary>
		/// Times are written as ticks under the names MinTime and MaxTime.
		/// </summary>
		[XmlElement("MinTime")]
		public long MinTimeTicks
		{
			get { return MinTime.Ticks; }
			set { MinTime = new TimeSpan(value); }
		}

		[XmlElement("MaxTime")]
		public long MaxTimeTicks
		{
			get { return MaxTime.Ticks; }
			set { MaxTime = new TimeSpan(value); }
		}

		public bool IsRandomizeTime { get; set; } = true;

		[XmlIgnore]
		public TimePrecision TimePrecision
		{
			get { return MaxAllowedFraction > 0 ? TimePrecision.Millisecond : TimePrecision.Seconds; }
		}

		public decimal MinFraction { get; set; }

		public decimal MaxFraction { get; set; }

		[XmlIgnore]
		public decimal MinAllowedFraction
		{
			get { return decimal.Zero; }
		}

		public decimal MaxAllowedFraction { get; set; }

		public bool IsRandomizeFraction { get; set; } = true;

		public int Precision { get; set; }

		public int Scale { get; set; }

		protected override List<ValidationResult> GetValidateResults()
		{
			List<ValidationResult> results = base.GetValidateResults();
			if (MinTime > MaxTime)
				results.Add(ValidationResult.CreateError(DataGeneratorSR.ValidationMinTimeMustBeLessOrEqualToTheMaxTime));
			return results;
		}
	}
}
