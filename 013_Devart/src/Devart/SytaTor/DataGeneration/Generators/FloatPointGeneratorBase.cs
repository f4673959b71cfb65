using System;
using System.Globalization;
using Devart.SytaTor.DataGeneration.Interfaces;

namespace Devart.SytaTor.DataGeneration.Generators
{
	/// <summary>
	/// Fractional numbers drawn evenly from the options' MinValue..MaxValue and rounded to their Scale
	/// (IPrecisionScaleOptions), so each value fits the column.
	/// </summary>
	public abstract class FloatPointGeneratorBase<T> : DataGenerator<T>
	{
		protected FloatPointGeneratorBase(IGeneratorOptions options)
			: base(options)
		{
		}

		protected decimal NextDecimal()
		{
			IMinMaxValueOptions range = (IMinMaxValueOptions)Options;
			decimal min = Convert.ToDecimal(range.MinValue, CultureInfo.InvariantCulture);
			decimal max = Convert.ToDecimal(range.MaxValue, CultureInfo.InvariantCulture);
			if (max < min)
				throw new InvalidOperationException(string.Format("The minimum value {0} is greater than the maximum value {1}.", min, max));
			int scale = Math.Min(Options is IPrecisionScaleOptions precision ? precision.Scale : 2, 15);
			decimal value = min + (decimal)Random.NextDouble() * (max - min);
			value = Math.Round(value, scale, MidpointRounding.AwayFromZero);
			// Rounding may step over an end that is not a multiple of the scale.
			while (value > max)
				value -= decimal.One / (decimal)Math.Pow(10, scale);
			while (value < min)
				value += decimal.One / (decimal)Math.Pow(10, scale);
			return value;
		}
	}
}
