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
	}
}
