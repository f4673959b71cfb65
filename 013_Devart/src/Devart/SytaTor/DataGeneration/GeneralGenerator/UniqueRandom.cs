using System;
using System.Collections.Generic;

namespace Devart.SytaTor.DataGeneration.GeneralGenerator
{
	/// <summary>
	/// Draws the values of a range, stepped by 10^-decimals, in random order without repeating one: a Fisher-Yates
	/// shuffle kept sparse, so a wide range costs only what has been drawn.
	/// </summary>
	public class UniqueRandom<T>
	{
		private readonly Random random;
		private readonly decimal min;
		private readonly decimal step;
		private readonly Dictionary<long, long> swapped = new Dictionary<long, long>();
		private long remaining;

		public UniqueRandom(Random random, decimal min, decimal max, int decimals = 0)
		{
			if (max < min)
				throw new ArgumentException("The maximum is less than the minimum.");
			this.random = random;
			this.min = min;
			step = 1m;
			for (int i = 0; i < decimals; i++)
				step /= 10;
			remaining = (long)((max - min) / step) + 1;
		}

		public bool CanGenerateNext
		{
			get { return remaining > 0; }
		}

		public T Next()
		{
			if (remaining <= 0)
				throw new InvalidOperationException("All values of the range are used.");
			long pick = (long)(random.NextDouble() * remaining);
			long index = Slot(pick);
			swapped[pick] = Slot(remaining - 1);
			swapped.Remove(remaining - 1);
			remaining--;
			return (T)Convert.ChangeType(min + index * step, typeof(T));
		}

		private long Slot(long position)
		{
			long value;
			return swapped.TryGetValue(position, out value) ? value : position;
		}
	}
}
