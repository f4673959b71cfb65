using System;
using System.Globalization;
using Devart.Shell;
using Devart.SytaTor.DataGeneration.Interfaces;

namespace Devart.SytaTor.DataGeneration.Views
{
	/// <summary>
	/// The view model of the weighted-list options page: what a new row holds and how typed text becomes a value of
	/// the column's type.
	/// </summary>
	public abstract class WeightedListOptionsViewModel
	{
		protected WeightedListOptionsViewModel(IGeneratorOptions options, DgSettings settings)
		{
			Options = options;
			Settings = settings;
		}

		protected WeightedListOptionsViewModel(IIocContainer resolver, IGeneratorOptions options)
		{
			Options = options;
		}

		public IGeneratorOptions Options { get; }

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
