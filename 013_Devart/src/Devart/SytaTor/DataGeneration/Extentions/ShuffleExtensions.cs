using System;
using System.Collections.Generic;

namespace Devart.SytaTor.DataGeneration.Extentions
{
	public static class ShuffleExtensions
	{
		/// <summary>
		/// Puts the items in random order (Fisher-Yates) drawn from the given Random, so one seed gives one order.
		/// </summary>
		public static void Shuffle<T>(this IList<T> list, Random random)
		{
			for (int i = list.Count - 1; i > 0; i--)
			{
				int j = random.Next(i + 1);
				T item = list[i];
				list[i] = list[j];
				list[j] = item;
			}
		}
	}
}
