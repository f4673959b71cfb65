using System;
using System.Collections.Generic;
using System.Globalization;
using Devart.Shell;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.Views
{
	/// <summary>
	/// The view model of the weighted-list options page: what a new row holds and how typed text becomes a value of
	/// the column's type.
	/// </summary>
	public abstract class WeightedListOptionsViewModel : GeneratorOptionsViewModel
	{
		protected WeightedListOptionsViewModel(IGeneratorOptions options, DgSettings settings)
			: base(options)
		{
			Settings = settings;
		}

		protected WeightedListOptionsViewModel(IIocContainer resolver, IGeneratorOptions options)
			: base(options)
		{
		}

		/// <summary>
		/// The list the options hold: values, ranges or patterns with their weights.
		/// </summary>
		public List<WeightedListItem> Values
		{
			get
			{
				switch (Options)
				{
					case WeightedListGeneratorSingleValuesOptions single:
						return single.Values ?? (single.Values = new List<WeightedListItem>());
					case WeightedListGeneratorRangeValuesOptions ranges:
						return ranges.Values ?? (ranges.Values = new List<WeightedListItem>());
					case WeightedListGeneratorRegexValuesOptions patterns:
						return patterns.Values ?? (patterns.Values = new List<WeightedListItem>());
					default:
						return new List<WeightedListItem>();
				}
			}
		}

		public DgSettings Settings { get; }

		public DgColumnType ColumnType
		{
			get { return Options.Column?.DataType; }
		}

		public virtual bool IsReadOnlyColumn
		{
			get { return false; }
		}

		/// <summary>
		/// The value of a row the user adds.
		/// </summary>
		public virtual object GetNewWeightedListValue(DgColumnType columnType)
		{
			return string.Empty;
		}

		/// <summary>
		/// A typed value as the type of a new row's value.
		/// </summary>
		public virtual object ConvertValue(DgColumnType dataType, object value)
		{
			object sample = GetNewWeightedListValue(dataType);
			if (value == null || sample == null || sample.GetType().IsInstanceOfType(value))
				return value;
			if (sample is TimeSpan)
				return TimeSpan.Parse(Convert.ToString(value, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
			return Convert.ChangeType(value, sample.GetType(), CultureInfo.InvariantCulture);
		}
	}
}
