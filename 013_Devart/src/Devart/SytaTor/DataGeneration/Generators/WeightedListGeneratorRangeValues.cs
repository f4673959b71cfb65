using System;
using System.Linq;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.Generators
{
	/// <summary>
	/// Picks a range by its weight, then a value within it: whole numbers from From to To, fractions, dates and times
	/// from From up to To. Decimals keep the column's scale.
	/// </summary>
	public class WeightedListGeneratorRangeValues : DataGenerator<object>
	{
		private WeightedListGenerator<WeightedListRangeItem> list;

		public WeightedListGeneratorRangeValues(IGeneratorOptions options)
			: base(options)
		{
		}

		public override void Reset()
		{
			base.Reset();
			list = null;
		}

		protected override object GenerateNextRandom(IDgContext context)
		{
			if (list == null)
			{
				var ranges = (((WeightedListGeneratorRangeValuesOptions)Options).Values ?? new System.Collections.Generic.List<WeightedListItem>())
					.Where(v => v != null && v.Value is WeightedListRangeItem).ToList();
				if (!ranges.Any(v => v.Weight > 0))
					throw new InvalidOperationException(string.Format("The range list of column '{0}' is empty.", Options.Column?.Name));
				list = new WeightedListGenerator<WeightedListRangeItem>(ranges.Select(v => Tuple.Create((WeightedListRangeItem)v.Value, (double)v.Weight)), false, Random);
			}
			return ValueWithin(list.Next());
		}

		private object ValueWithin(WeightedListRangeItem range)
		{
			object from = range.From;
			object to = range.To;
			double share = Random.NextDouble();
			switch (from)
			{
				case DateTime start:
					DateTime end = (DateTime)to;
					return new DateTime(start.Ticks + (long)((end.Ticks - start.Ticks) * share));
				case TimeSpan first:
					TimeSpan last = (TimeSpan)to;
					return TimeSpan.FromSeconds(Math.Floor((first + TimeSpan.FromTicks((long)((last - first).Ticks * share))).TotalSeconds));
				case float _:
				case double _:
					double low = Convert.ToDouble(from);
					return Convert.ChangeType(low + (Convert.ToDouble(to) - low) * share, from.GetType());
				case decimal lowest:
					decimal value = lowest + ((decimal)to - lowest) * (decimal)share;
					int? scale = Options.Column?.DataType?.Scale;
					return scale.HasValue && scale.Value >= 0 ? Math.Round(value, Math.Min(scale.Value, 28)) : value;
				default:
					long min = Convert.ToInt64(from);
					long max = Convert.ToInt64(to);
					return Convert.ChangeType(min + (long)Math.Floor((max - min + 1) * share), from.GetType());
			}
		}
	}
}
