using System;
using System.Globalization;

namespace Devart.Shell
{
	public static class OptionGroupExtensions
	{
		/// <summary>
		/// The option's value as T.
		/// </summary>
		public static T GetValue<T>(this IOptionGroup group, string optionName)
		{
			object value = group.GetValue(optionName);
			return value is T typed ? typed : (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
		}
	}
}
