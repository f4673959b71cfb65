using System;
using System.Globalization;

namespace Devart.SytaTor.DataGeneration
{
	/// <summary>
	/// Limits of fixed-point numbers by their digits: precision digits in all, scale of them after the point.
	/// </summary>
	public static class MathHelper
	{
		/// <summary>
		/// The largest number of precision digits, scale after the point: (5,2) gives 999.99.
		/// </summary>
		public static decimal GetMaxDecimal(int precision, int scale = 0)
		{
			precision = Math.Min(Math.Max(precision, 0), 28);
			scale = Math.Min(Math.Max(scale, 0), precision);
			decimal max = 0;
			for (int i = 0; i < precision; i++)
				max = max * 10 + 9;
			for (int i = 0; i < scale; i++)
				max /= 10;
			return max;
		}

		/// <summary>
		/// The smallest such number: zero when unsigned, else the negated maximum.
		/// </summary>
		public static decimal GetMinDecimal(bool unsigned, int precision, int scale = 0)
		{
			return unsigned ? decimal.Zero : -GetMaxDecimal(precision, scale);
		}

		/// <summary>
		/// The digits after the point of a number: 999.99 gives 2.
		/// </summary>
		public static int GetPrecisionAfterFloatPoint(object value)
		{
			if (value == null)
				return 0;
			string text = Convert.ToDecimal(value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
			int point = text.IndexOf('.');
			return point < 0 ? 0 : text.Length - point - 1;
		}
	}
}
