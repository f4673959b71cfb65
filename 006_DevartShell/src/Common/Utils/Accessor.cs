/*
 * Reads a static property, public or not, through reflection. A missing property raises
 * ArgumentException, and a value of another type makes the cast to T throw.
 */
using System;
using System.Reflection;

namespace Devart.Shell.Common.Utils
{
	/// <summary>
	/// Reads a static property by name.
	/// </summary>
	public static class Accessor
	{
		public static T Get<T> (Type type, string propertyName)
		{
			// Without FlattenHierarchy, a static property declared only on a base type is not
			// found here.
			PropertyInfo property = type.GetProperty(propertyName, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
			if (property == null)
				throw new ArgumentException(string.Format("{0} has no static property {1}.", type.FullName, propertyName), nameof(propertyName));
			return (T)property.GetValue(null);
		}
	}
}
