/*
 * Holds loosely typed values under integer keys.
 */
using System.Collections.Generic;

namespace Devart.SytaTor.Repository
{
	/// <summary>
	/// Values under numeric keys.
	/// </summary>
	public class PropertyBag
	{
		private readonly Dictionary<int, object> values = new Dictionary<int, object>();

		public T GetProperty<T>(int key, T defaultValue = default(T))
		{
			object value;
			// A missing key and a value of another type both return defaultValue, so a stored int
			// read as string gives the default.
			return values.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
		}

		public void SetProperty(int key, object value)
		{
			values[key] = value;
		}
	}
}
