using System;
using System.Globalization;
using System.Xml.Serialization;
using Devart.SytaTor.DataGeneration.Enums;
using Devart.SytaTor.DataGeneration.Interfaces;

namespace Devart.SytaTor.DataGeneration.Options
{
	/// <summary>
	/// A range of T inside the type's allowed limits; unset bounds take the defaults the column's type gives.
	/// </summary>
	[Serializable]
	public abstract class NumericGeneratorOptions<T> : GeneratorOptions, IMinMaxValueOptions where T : struct, IComparable<T>
	{
		private T? minValue;
		private T? maxValue;

		protected NumericGeneratorOptions()
		{
		}

		protected NumericGeneratorOptions(DgColumn column, DgSettings settings)
			: base(column, settings)
		{
		}

		[XmlIgnore]
		public abstract T DefaultMinValue { get; }

		[XmlIgnore]
		public abstract T DefaultMaxValue { get; }

		[XmlIgnore]
		public abstract T MinAllowedValue { get; }

		[XmlIgnore]
		public abstract T MaxAllowedValue { get; }

		[XmlIgnore]
		public virtual NumericalType NumericalType
		{
			get { return NumericalType.Auto; }
		}

		[XmlIgnore]
		public virtual object MinIncrement
		{
			get { return 1; }
		}

		public T MinValue
		{
			get { return Clamp(minValue ?? DefaultMinValue); }
			set { minValue = value; }
		}

		public T MaxValue
		{
			get { return Clamp(maxValue ?? DefaultMaxValue); }
			set { maxValue = value; }
		}

		private T Clamp(T value)
		{
			if (value.CompareTo(MinAllowedValue) < 0)
				return MinAllowedValue;
			if (value.CompareTo(MaxAllowedValue) > 0)
				return MaxAllowedValue;
			return value;
		}

		object IMinMaxValueOptions.MinValue
		{
			get { return MinValue; }
			set { MinValue = (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture); }
		}

		object IMinMaxValueOptions.MaxValue
		{
			get { return MaxValue; }
			set { MaxValue = (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture); }
		}

		object IMinMaxValueOptions.MinAllowedValue
		{
			get { return MinAllowedValue; }
		}

		object IMinMaxValueOptions.MaxAllowedValue
		{
			get { return MaxAllowedValue; }
		}
	}
}
