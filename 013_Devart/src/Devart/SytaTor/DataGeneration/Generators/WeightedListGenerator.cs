using System;
using System.Collections.Generic;
using System.Linq;
using Devart.SytaTor.DataGeneration.Interfaces;

namespace Devart.SytaTor.DataGeneration.Generators
{
	/// <summary>
	/// Picks values from a list, each as often as its weight asks. In unique mode every item is given once, then the
	/// list is used up.
	/// </summary>
	public abstract class WeightedListGenerator<T> : DataGenerator<T>
	{
		private List<WeightedListItem> items;
		private List<WeightedListItem> unused;

		protected WeightedListGenerator(IGeneratorOptions options)
			: base(options)
		{
		}

		protected abstract IEnumerable<WeightedListItem> GetItems();

		/// <summary>
		/// The column's value of a list item.
		/// </summary>
		protected abstract T GetValue(WeightedListItem item);

		public override void Reset()
		{
			base.Reset();
			items = null;
			unused = null;
		}

		protected override T GenerateNextRandom(IDgContext context)
		{
			if (items == null)
			{
				items = (GetItems() ?? Enumerable.Empty<WeightedListItem>()).Where(i => i != null && i.Weight > 0).ToList();
				unused = new List<WeightedListItem>(items);
			}
			if (items.Count == 0)
				throw new InvalidOperationException(string.Format("The value list of column '{0}' is empty.", Options.Column?.Name));
			if (!IsUniqueMode)
				return GetValue(Pick(items));
			if (unused.Count == 0)
				ThrowCollisionException();
			WeightedListItem item = Pick(unused);
			unused.Remove(item);
			return GetValue(item);
		}

		private WeightedListItem Pick(List<WeightedListItem> list)
		{
			long point = (long)(Random.NextDouble() * list.Sum(i => (long)i.Weight));
			foreach (WeightedListItem item in list)
			{
				if (point < item.Weight)
					return item;
				point -= item.Weight;
			}
			return list[list.Count - 1];
		}
	}
}
