using System;
using System.Xml.Serialization;
using Devart.SytaTor.DataGeneration.Interfaces;

namespace Devart.SytaTor.DataGeneration.Options
{
	/// <summary>
	/// Fractional numbers of T with Precision digits, Scale of them after the point, taken from the column.
	/// The default range is the allowed one.
	/// </summary>
	[Serializable]
	public abstract class FloatPointGeneratorOptions<T> : NumericGeneratorOptions<T>, IPrecisionScaleOptions where T : struct, IComparable<T>
	{
		protected FloatPointGeneratorOptions()
		{
		}

		protected FloatPointGeneratorOptions(DgColumn column, DgSettings settings)
			: base(column, settings)
		{
		}

		public int Precision { get; set; }

		public int Scale { get; set; }

		public bool Unsigned { get; set; }

		public T Increment { get; set; }

		public override T DefaultMinValue
		{
			get { return MinAllowedValue; }
		}

		public override T DefaultMaxValue
		{
			get { return MaxAllowedValue; }
		}

		public override void Assign(DgColumn column, DgSettings settings)
		{
			base.Assign(column, settings);
			Unsigned = IsDefaultMinValueZero(column) && !column.IsAutoIncrement || column.DataType.Unsigned;
			SetPrecisionScale(column);
		}

		protected virtual void SetPrecisionScale(DgColumn column)
		{
			Precision = column.DataType.Precision ?? 0;
			Scale = column.DataType.Scale ?? 0;
		}
	}
}
