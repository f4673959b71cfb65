// Stands in for Wintellect.PowerCollections.OrderedDictionary (the Power Collections library, not
// served): a dictionary enumerated in the order of its keys. Only what the program calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Wintellect.PowerCollections
{
	public class OrderedDictionary<TKey, TValue> : IEnumerable<KeyValuePair<TKey, TValue>>
	{
		private readonly SortedDictionary<TKey, TValue> items;

		public OrderedDictionary(Comparison<TKey> comparison)
		{
			items = new SortedDictionary<TKey, TValue>(Comparer<TKey>.Create(comparison));
		}

		public int Count
		{
			get { return items.Count; }
		}

		/// <summary>
		/// The values in the order of their keys.
		/// </summary>
		public ICollection<TValue> Values
		{
			get { return items.Values.ToList(); }
		}

		/// <summary>
		/// Throws ArgumentException when the key is there already.
		/// </summary>
		public void Add(TKey key, TValue value)
		{
			items.Add(key, value);
		}

		public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
		{
			return items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
