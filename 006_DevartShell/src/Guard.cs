/*
 * These checks return the value they check, so a call can wrap an assignment. A non-nullable value
 * type never equals null, so ArgumentNotNull never throws for one.
 */
using System;

namespace Devart.Shell
{
	/// <summary>
	/// Argument checks.
	/// </summary>
	public static class Guard
	{
		public static T ArgumentNotNull<T> (T value, string argumentName)
		{
			if (value == null)
				throw new ArgumentNullException(argumentName);
			return value;
		}

		public static string ArgumentNotNullOrEmpty (string value, string argumentName)
		{
			if (value == null)
				throw new ArgumentNullException(argumentName);
			if (value.Length == 0)
				throw new ArgumentException("The value is empty.", argumentName);
			return value;
		}
	}
}
