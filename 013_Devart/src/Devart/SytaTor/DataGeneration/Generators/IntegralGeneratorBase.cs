/*
 * Draws whole numbers of type T evenly between the options' MinValue and MaxValue, both included,
 * and reports both bounds as boundary values. The bounds are converted to decimal, whose range
 * holds every long and ulong. The result is converted back to T with Convert.ChangeType.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Devart.SytaTor.DataGeneration.Interfaces;

namespace Devart.SytaTor.DataGeneration.Generators
{
	/// <summary>
	/// Whole numbers of type T drawn evenly from the options' MinValue..MaxValue, both included.
	/// </summary>
	public abstract class IntegralGeneratorBase<T> : DataGenerator<T>
	{
		protected IntegralGeneratorBase(IGeneratorOptions options)
			: base(options)
		{
		}

		private decimal Min
		{
			get { return Convert.ToDecimal(((IMinMaxValueOptions)Options).MinValue, CultureInfo.InvariantCulture); }
		}

		private decimal Max
		{
			get { return Convert.ToDecimal(((IMinMaxValueOptions)Options).MaxValue, CultureInfo.InvariantCulture); }
		}

		protected override T GenerateNextRandom(IDgContext context)
		{
			decimal min = Min;
			decimal max = Max;
			if (max < min)
				throw new InvalidOperationException(string.Format("The minimum value {0} is greater than the maximum value {1}.", min, max));
			// 64 random bits keep the spread even for ranges as wide as UInt64.
			byte[] bytes = new byte[8];
			Random.NextBytes(bytes);
			decimal fraction = BitConverter.ToUInt64(bytes, 0) / ((decimal)ulong.MaxValue + 1);
			// For min 1 and max 6 the range holds 6 values, so a fraction of 0.5 gives 1 +
			// floor(3) = 4.
			decimal value = min + decimal.Floor(fraction * (max - min + 1));
			// Math.Min caps the result at max even if decimal rounding lifts the product.
			return ToT(Math.Min(value, max));
		}

		protected override List<T> GenerateObligatoryBoundaryValues()
		{
			return new List<T> { ToT(Min), ToT(Max) };
		}

		private static T ToT(decimal value)
		{
			return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
		}
	}
}
