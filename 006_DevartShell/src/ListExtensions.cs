using System.Collections.Generic;

namespace Devart.Shell
{
	/// <summary>
	/// Filling a list.
	/// </summary>
	public static class ListExtensions
	{
		/// <summary>
		/// Adds the items at the end of the list, in their order.
		/// </summary>
		public static void AddRange<T>(this IList<T> list, IEnumerable<T> items)
		{
			foreach (T item in items)
			{
				list.Add(item);
			}
		}
	}
}
