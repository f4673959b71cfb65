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
	}
}
