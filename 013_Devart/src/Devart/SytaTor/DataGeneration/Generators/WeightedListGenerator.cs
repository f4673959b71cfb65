using System;
using System.Collections.Generic;
using System.Linq;
using Devart.SytaTor.DataGeneration.Exceptions;

namespace Devart.SytaTor.DataGeneration.Generators
{
	/// <summary>
	/// Picks items from a list, each as often as its weight asks. Unique, it gives every item once and is then used up.
	/// Items of no weight are never given.
	/// </summary>
	public class WeightedListGenerator<T>
	{
		private readonly List<Tuple<T, double>> items;
		private readonly bool unique;
		private readonly Random random;

		public WeightedListGenerator(IEnumerable<Tuple<T, double>> items, bool unique, Random random)
		{
			this.items = items.Where(i => i.Item2 > 0).ToList();
			this.unique = unique;
			this.random = random;
		}

		public bool CanGenerateNext
		{
			get { return items.Count > 0; }
		}

		public T Next()
		{
			if (items.Count == 0)
				throw new DataCollisionException();
			double point = random.NextDouble() * items.Sum(i => i.Item2);
			int index = 0;
			for (; index < items.Count - 1; index++)
			{
				if (point < items[index].Item2)
					break;
				point -= items[index].Item2;
			}
			T item = items[index].Item1;
			if (unique)
				items.RemoveAt(index);
			return item;
		}
	}
}
