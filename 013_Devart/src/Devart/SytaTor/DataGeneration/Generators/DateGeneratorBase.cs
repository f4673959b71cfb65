using System;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.Generators
{
	/// <summary>
	/// Dates drawn evenly from the options' days; with time options a time of day between MinTime and MaxTime
	/// (else MinTime), with fraction options the milliseconds between MinFraction and MaxFraction.
	/// </summary>
	public abstract class DateGeneratorBase<T> : DataGenerator<T>
	{
		protected DateTime minDateTime;
		protected DateTime maxDateTime;

		protected DateGeneratorBase(IGeneratorOptions options)
			: base(options)
		{
			DateGeneratorOptions dateOptions = (DateGeneratorOptions)options;
			ITimeOptions time = options as ITimeOptions;
			minDateTime = dateOptions.MinDate.Date + (time != null ? time.MinTime : TimeSpan.Zero);
			maxDateTime = dateOptions.MaxDate.Date + (time != null ? time.MaxTime : TimeSpan.Zero);
			ITimeFractionOptions fraction = options as ITimeFractionOptions;
			if (fraction != null)
			{
				minDateTime = minDateTime.AddMilliseconds((double)fraction.MinFraction);
				maxDateTime = maxDateTime.AddMilliseconds((double)fraction.MaxFraction);
			}
		}

		/// <summary>
		/// The next date; never DBNull here, as NULLs are drawn by DataGenerator.Next.
		/// </summary>
		protected object NextDate(IDgContext context)
		{
			if (maxDateTime < minDateTime)
				throw new InvalidOperationException(string.Format("The minimum date {0} is later than the maximum date {1}.", minDateTime, maxDateTime));
			DateTime day = minDateTime.Date.AddDays(Random.Next((int)(maxDateTime.Date - minDateTime.Date).TotalDays + 1));
			ITimeOptions time = Options as ITimeOptions;
			TimeSpan timeOfDay = TimeSpan.Zero;
			if (time != null)
			{
				timeOfDay = time.MinTime;
				if (time.IsRandomizeTime && time.MaxTime > time.MinTime)
					timeOfDay += TimeSpan.FromSeconds(Random.Next((int)(time.MaxTime - time.MinTime).TotalSeconds + 1));
			}
			DateTime value = day + timeOfDay;
			ITimeFractionOptions fraction = Options as ITimeFractionOptions;
			if (fraction != null)
			{
				int min = (int)fraction.MinFraction;
				int max = Math.Max(min, (int)fraction.MaxFraction);
				value = value.AddMilliseconds(fraction.IsRandomizeFraction ? Random.Next(min, max + 1) : min);
			}
			if (value < minDateTime)
				return minDateTime;
			if (value > maxDateTime)
				return maxDateTime;
			return value;
		}
	}
}
