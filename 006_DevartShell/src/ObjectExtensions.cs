using System;

namespace Devart.Shell
{
	public static class ObjectExtensions
	{
		/// <summary>
		/// Disposes the object when it is disposable.
		/// </summary>
		public static void TryDispose (this object self)
		{
			(self as IDisposable)?.Dispose();
		}

		/// <summary>
		/// Whether the value equals one of the values given.
		/// </summary>
		public static bool IsOneOf<T> (this T self, params T[] values)
		{
			return Array.IndexOf(values, self) >= 0;
		}
	}
}
