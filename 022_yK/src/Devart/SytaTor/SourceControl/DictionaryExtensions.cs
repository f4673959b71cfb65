/*
 * Looks a key up and returns its stored value, or the given default when the key is absent.
 */
using System.Collections.Generic;

namespace Devart.SytaTor.SourceControl
{
	internal static class DictionaryExtensions
	{
		public static TValue GetValueOrDefault<TKey, TValue>(IDictionary<TKey, TValue> dictionary, TKey key, TValue defaultValue)
		{
			return dictionary.TryGetValue(key, out TValue value) ? value : defaultValue;
		}
	}
}
