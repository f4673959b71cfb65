using System;
using System.Collections.Generic;

namespace Devart.SytaTor.DataGeneration.Generators
{
	/// <summary>
	/// The bounds of a date-time range that a run may put first: the ends themselves, and the values a step inside them.
	/// </summary>
	public static class DateTimeRandomHelper
	{
		/// <summary>
		/// The range's ends; with randomised time also each end's day at the other end's time, when that stays inside.
		/// </summary>
		public static List<DateTime> GenerateBoundaryDateTimeCombinations(int minYear, int minMonth, int minDay, int minHour, int minMinute, int minSecond, int minMillisecond,
			int maxYear, int maxMonth, int maxDay, int maxHour, int maxMinute, int maxSecond, int maxMillisecond, bool randomizeTime)
		{
			DateTime min = new DateTime(minYear, minMonth, minDay, minHour, minMinute, minSecond, minMillisecond);
			DateTime max = new DateTime(maxYear, maxMonth, maxDay, maxHour, maxMinute, maxSecond, maxMillisecond);
			List<DateTime> result = new List<DateTime> { min };
			if (max != min)
				result.Add(max);
			if (randomizeTime)
			{
				Add(result, min.Date + max.TimeOfDay, min, max);
				Add(result, max.Date + min.TimeOfDay, min, max);
			}
			return result;
		}

		/// <summary>
		/// The values one day (and with randomised time one second) inside each end.
		/// </summary>
		public static List<DateTime> GenerateNearBoundaryDateTimeCombinations(int minYear, int minMonth, int minDay, int minHour, int minMinute, int minSecond, int minMillisecond,
			int maxYear, int maxMonth, int maxDay, int maxHour, int maxMinute, int maxSecond, int maxMillisecond, bool randomizeTime)
		{
			DateTime min = new DateTime(minYear, minMonth, minDay, minHour, minMinute, minSecond, minMillisecond);
			DateTime max = new DateTime(maxYear, maxMonth, maxDay, maxHour, maxMinute, maxSecond, maxMillisecond);
			List<DateTime> result = new List<DateTime>();
			if (max - min > TimeSpan.FromDays(1))
			{
				Add(result, min.AddDays(1), min, max);
				Add(result, max.AddDays(-1), min, max);
			}
			if (randomizeTime)
			{
				Add(result, min.AddSeconds(1), min, max);
				Add(result, max.AddSeconds(-1), min, max);
			}
			return result;
		}

		private static void Add(List<DateTime> list, DateTime value, DateTime min, DateTime max)
		{
			if (value >= min && value <= max && !list.Contains(value))
				list.Add(value);
		}
	}
}
