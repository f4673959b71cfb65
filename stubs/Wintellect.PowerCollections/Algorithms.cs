// Stand-in for Wintellect.PowerCollections.Algorithms (not on NuGet): the list algorithms its callers use.
using System.Collections.Generic;
using System.Linq;

namespace Wintellect.PowerCollections
{
	public static class Algorithms
	{
		/// <summary>
		/// Sorts the list in place by the comparer (items the comparer finds equal keep their order).
		/// </summary>
		public static void SortInPlace<T>(IList<T> list, IComparer<T> comparer)
		{
			List<T> sorted = list.OrderBy(item => item, comparer).ToList();
			for (int i = 0; i < sorted.Count; i++)
			{
				if (!EqualityComparer<T>.Default.Equals(list[i], sorted[i]))
					list[i] = sorted[i];
			}
		}
	}
}
