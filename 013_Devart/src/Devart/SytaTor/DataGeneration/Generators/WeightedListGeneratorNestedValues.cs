using System;
using System.Collections.Generic;
using System.Linq;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.Generators
{
	/// <summary>
	/// A group is drawn by its weight, then a value of the group by its weight within the group; in unique mode
	/// each value once.
	/// </summary>
	public class WeightedListGeneratorNestedValues : DataGenerator<object>
	{
		private WeightedListGenerator<object> list;

		public WeightedListGeneratorNestedValues(IGeneratorOptions options)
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
				// A value's share is its group's weight times its part of the group's weights.
				var values = new List<Tuple<object, double>>();
				foreach (WeightedListItem group in ((WeightedListGeneratorNestedValuesOptions)Options).Values ?? new List<WeightedListItem>())
				{
					List<WeightedListItem> items = (group?.Value as List<WeightedListItem>)?.Where(i => i != null && i.Weight > 0).ToList();
					if (group == null || group.Weight <= 0 || items == null || items.Count == 0)
						continue;
					double sum = items.Sum(i => i.Weight);
					values.AddRange(items.Select(i => Tuple.Create(i.Value, group.Weight * i.Weight / sum)));
				}
				if (values.Count == 0)
					throw new InvalidOperationException(string.Format("The value list of column '{0}' is empty.", Options.Column?.Name));
				list = new WeightedListGenerator<object>(values, IsUniqueMode, Random);
			}
			if (!list.CanGenerateNext)
				ThrowCollisionException();
			return list.Next();
		}
	}
}
