/*
 * Holds the SMALLINT value range, used both as the default bounds and as the allowed bounds:
 * -32768 to 32767 unless Assign changes it for the column.
 */
using System;
using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.Generators.Options
{
	/// <summary>
	/// SMALLINT options: -32768..32767, 0..65535 for unsigned columns.
	/// </summary>
	[Serializable]
	public class SmallIntegerGeneratorOptions : NumericGeneratorOptions<int>
	{
		private int min = short.MinValue;
		private int max = short.MaxValue;

		public SmallIntegerGeneratorOptions()
		{
		}

		public SmallIntegerGeneratorOptions(DgColumn column, DgSettings settings)
			: base(column, settings)
		{
		}

		public override int DefaultMinValue => min;

		public override int DefaultMaxValue => max;

		public override int MinAllowedValue => min;

		public override int MaxAllowedValue => max;

		/// <summary>
		/// The base assignment runs first. Then the minimum drops to 0 when IsDefaultMinValueZero
		/// holds, and unsigned columns get a maximum of 65535.
		/// </summary>
		public override void Assign(DgColumn column, DgSettings settings)
		{
			base.Assign(column, settings);
			if (IsDefaultMinValueZero(column))
				min = 0;
			if (column.DataType.Unsigned)
				max = ushort.MaxValue;
		}
	}
}
