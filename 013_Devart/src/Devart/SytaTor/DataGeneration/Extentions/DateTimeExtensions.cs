/*
 * Rebuilds a DateTime or TimeSpan from its parts with one or more of them replaced, carrying the
 * DateTime Kind across. Ticks finer than a millisecond are always dropped, since only whole
 * components are copied into the new value.
 */
using System;

namespace Devart.SytaTor.DataGeneration.Extentions
{
	/// <summary>
	/// Replaces parts of dates and times, keeping the others.
	/// </summary>
	public static class DateTimeExtensions
	{
		public static DateTime SetSeconds(this DateTime value, int seconds)
		{
			return new DateTime(value.Year, value.Month, value.Day, value.Hour, value.Minute, seconds, value.Millisecond, value.Kind);
		}

		public static DateTime SetMilliseconds(this DateTime value, int milliseconds)
		{
			return new DateTime(value.Year, value.Month, value.Day, value.Hour, value.Minute, value.Second, milliseconds, value.Kind);
		}

		public static DateTime SetTime(this DateTime value, int hours, int minutes, int seconds, int milliseconds = 0)
		{
			return new DateTime(value.Year, value.Month, value.Day, hours, minutes, seconds, milliseconds, value.Kind);
		}

		public static TimeSpan SetMilliseconds(this TimeSpan value, int milliseconds)
		{
			// The TimeSpan constructor sums its parts, so 1500 adds one and a half seconds instead
			// of throwing.
			return new TimeSpan(value.Days, value.Hours, value.Minutes, value.Seconds, milliseconds);
		}
	}
}
