/*
 * Draws one of the options' weighted values as text, with a chance proportional to its weight.
 * Reset filters and totals the list once and GenerateNextRandom walks it, so Reset must run first:
 * items stays null until then.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.Generators
{
	/// <summary>
	/// Members of the options' list drawn by their weights; unchecked members and weights of zero are left out.
	/// </summary>
	public class EnumGenerator : DataGenerator<string>
	{
		private List<WeightedListItem> items;
		/// <summary>
		/// Kept as a long so that many large int weights add up without overflow.
		/// </summary>
		private long totalWeight;

		public EnumGenerator(IGeneratorOptions options)
			: base(options)
		{
		}

		public override void Reset()
		{
			base.Reset();
			items = (((EnumGeneratorOptions)Options).Values ?? new List<WeightedListItem>())
				.Where(i => i.Weight > 0 && !(i.Value is EnumItem item && !item.Checked))
				.ToList();
			totalWeight = items.Sum(i => (long)i.Weight);
		}

		protected override string GenerateNextRandom(IDgContext context)
		{
			if (items.Count == 0)
				throw new InvalidOperationException(string.Format("No member of column '{0}' is chosen for generation.", Options.Column?.Name));
			// For weights 2 and 3, points 0 and 1 pick the first item and points 2 to 4 the
			// second; the final return covers a point rounded up to totalWeight.
			long point = (long)(Random.NextDouble() * totalWeight);
			foreach (WeightedListItem item in items)
			{
				if (point < item.Weight)
					return Convert.ToString(item.Value);
				point -= item.Weight;
			}
			return Convert.ToString(items[items.Count - 1].Value);
		}
	}
}
