using System;

namespace Devart.ComponentModel.Runtime
{
	public static class LazyExtensions
	{
		/// <summary>
		/// Makes the lazy value now (where it is not made yet) and returns it.
		/// </summary>
		public static T Force<T>(Lazy<T> lazy)
		{
			return lazy.Value;
		}
	}
}
