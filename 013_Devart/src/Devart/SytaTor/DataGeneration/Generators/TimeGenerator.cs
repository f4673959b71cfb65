using System;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.Generators
{
	/// <summary>
	/// Times of day drawn evenly from the options' whole seconds, with milliseconds within the allowed fraction.
	/// </summary>
	[DgOptionsType(typeof(TimeGeneratorOptions))]
	public class TimeGenerator : DataGenerator<TimeSpan>
	{
		public TimeGenerator(IGeneratorOptions options)
			: base(options)
		{
		}

		protected override TimeSpan GenerateNextRandom(IDgContext context)
		{
			TimeGeneratorOptions options = (TimeGeneratorOptions)Options;
			if (options.MinTime > options.MaxTime)
				throw new InvalidOperationException(string.Format("The minimum time {0} is later than the maximum time {1}.", options.MinTime, options.MaxTime));
			TimeSpan value = options.MinTime;
			if (options.IsRandomizeTime)
				value += TimeSpan.FromSeconds(Random.Next((int)(options.MaxTime - options.MinTime).TotalSeconds + 1));
			int maxFraction = (int)Math.Min(options.MaxFraction, options.MaxAllowedFraction);
			int minFraction = (int)Math.Min(options.MinFraction, maxFraction);
			if (maxFraction > 0)
			{
				int fraction = options.IsRandomizeFraction ? Random.Next(minFraction, maxFraction + 1) : minFraction;
				// The fraction has as many digits as the allowed maximum: with 99 allowed, 5 is five hundredths.
				int digits = ((int)options.MaxAllowedFraction).ToString().Length;
				value += TimeSpan.FromTicks(fraction * (TimeSpan.TicksPerSecond / (long)Math.Pow(10, digits)));
			}
			return value;
		}
	}
}
