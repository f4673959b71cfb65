using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Devart.ComponentModel.Runtime;
using Devart.SytaTor.DataGeneration.Enums;
using Devart.SytaTor.DataGeneration.Interfaces;

namespace Devart.SytaTor.DataGeneration.Options
{
	/// <summary>
	/// Dates from MinDate to MaxDate (days), inside the allowed dates of the column's type; unset bounds take the defaults.
	/// </summary>
	[Serializable]
	public class DateGeneratorOptions : GeneratorOptions, IDateTimeRangeOptions, IOffsetFromColumnOptions
	{
		private DateTime? minDate;
		private DateTime? maxDate;

		public DateGeneratorOptions()
		{
		}

		public DateGeneratorOptions(DgColumn column, DgSettings settings)
			: base(column, settings)
		{
		}

		public DateTimeRangeType DateTimeRange { get; set; }

		public DateTime MinDate
		{
			get { return minDate ?? DefaultMinDate; }
			set { minDate = value; }
		}

		public DateTime MaxDate
		{
			get { return maxDate ?? DefaultMaxDate; }
			set { maxDate = value; }
		}

		[XmlIgnore]
		public DateTime DefaultMinDate { get; set; } = new DateTime(1990, 1, 1);

		[XmlIgnore]
		public DateTime DefaultMaxDate { get; set; } = new DateTime(2029, 12, 31);

		/// <summary>
		/// MySQL's DATE range.
		/// </summary>
		[XmlIgnore]
		public DateTime MinAllowedDate { get; set; } = new DateTime(1000, 1, 1);

		[XmlIgnore]
		public DateTime MaxAllowedDate { get; set; } = new DateTime(9999, 12, 31);

		[XmlIgnore]
		public virtual object MinIncrement
		{
			get { return new TimeSpan(1, 0, 0, 0); }
		}

		[XmlIgnore]
		public virtual object MaxIncrement
		{
			get { return new TimeSpan(32767, 0, 0, 0); }
		}

		public string SelectedColumn { get; set; }

		public bool UseOffsetDetails { get; set; }

		public int OffsetFromColumnMinDays { get; set; }

		public int OffsetFromColumnMaxDays { get; set; } = 30;

		[XmlIgnore]
		public int OffsetFromColumnMinAllowedDays
		{
			get { return 0; }
		}

		protected override List<ValidationResult> GetValidateResults()
		{
			List<ValidationResult> results = base.GetValidateResults();
			if (DateTimeRange == DateTimeRangeType.HardValue && MinDate.Date > MaxDate.Date)
				results.Add(ValidationResult.CreateError(DataGeneratorSR.ValidationMinDateMustBeLessOrEqualToTheMaxDate));
			return results;
		}
	}
}
