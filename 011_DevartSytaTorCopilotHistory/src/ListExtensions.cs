using System;
using System.Collections.Generic;

namespace Devart.SytaTor.Copilot.History
{
	/// <summary>
	/// Searches of a list by a condition.
	/// </summary>
	static class ListExtensions
	{
		/// <summary>
		/// Returns the index of the first item that meets the condition, or -1 when none does.
		/// </summary>
		public static int IndexOf<T>(this List<T> list, Func<T, bool> predicate)
		{
			for (int i = 0; i < list.Count; i++)
			{
				if (predicate(list[i]))
					return i;
			}

			return -1;
		}
	}
}
