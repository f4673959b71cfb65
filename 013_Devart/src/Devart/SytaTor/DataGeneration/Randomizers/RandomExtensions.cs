using System;

namespace Devart.SytaTor.DataGeneration.Randomizers
{
	/// <summary>
	/// Random numbers of a given numeric type: integral types from min to max inclusive, floating types from min up to
	/// max.
	/// </summary>
	public static class RandomExtensions
	{
		public static T Next<T>(this Random random, T min, T max) where T : struct, IConvertible
		{
			double low = Convert.ToDouble(min);
			double high = Convert.ToDouble(max);
			if (high < low)
				throw new ArgumentOutOfRangeException(nameof(max), "The maximum is less than the minimum.");
			TypeCode code = Type.GetTypeCode(typeof(T));
			if (code == TypeCode.Single || code == TypeCode.Double || code == TypeCode.Decimal)
				return (T)Convert.ChangeType(low + random.NextDouble() * (high - low), typeof(T));
			long value = (long)low + (long)(random.NextDouble() * ((long)high - (long)low + 1));
			return (T)Convert.ChangeType(Math.Min(value, (long)high), typeof(T));
		}
	}
}
