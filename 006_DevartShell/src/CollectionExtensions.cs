using System.Collections.Generic;
using System.Linq;

namespace Devart.Shell
{
	public static class CollectionExtensions
	{
		/// <summary>
		/// Whether the sequence is null or has no items.
		/// </summary>
		public static bool IsNullOrEmpty<T>(this IEnumerable<T> items)
		{
			return items == null || !items.Any();
		}
	}
}
