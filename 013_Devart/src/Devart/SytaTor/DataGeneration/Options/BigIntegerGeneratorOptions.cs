using System;

namespace Devart.SytaTor.DataGeneration.Options
{
	/// <summary>
	/// BIGINT options: the full Int64 range, from 0 for auto-increment and unsigned columns.
	/// </summary>
	[Serializable]
	public class BigIntegerGeneratorOptions : NumericGeneratorOptions<long>
	{
		private long min = long.MinValue;

		public BigIntegerGeneratorOptions()
		{
		}

		public BigIntegerGeneratorOptions(DgColumn column, DgSettings settings)
			: base(column, settings)
		{
		}

		public override long DefaultMinValue => min;

		public override long DefaultMaxValue => long.MaxValue;

		public override long MinAllowedValue => min;

		public override long MaxAllowedValue => long.MaxValue;

		public override void Assign(DgColumn column, DgSettings settings)
		{
			base.Assign(column, settings);
			if (IsDefaultMinValueZero(column))
				min = 0;
		}
	}
}
