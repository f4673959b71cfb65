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

		/// <summary>
		/// The option's default: an OptionGroup's declared one, for other groups the current value.
		/// </summary>
		public static object GetDefaultValue(this IOptionGroup group, string optionName)
		{
			OptionGroup optionGroup = group as OptionGroup;
			return optionGroup != null ? optionGroup.GetDefaultValue(optionName) : group.GetValue(optionName);
		}
	}
}
