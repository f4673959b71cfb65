using System;

namespace Devart.Shell
{
	public static partial class ServiceManager
	{
		/// <summary>
		/// Calls created with the service when it is registered; nothing is called when it goes.
		/// </summary>
		public static IDisposable DoWhenServiceCreated<T> (Action<T> created) where T : class
		{
			return DoWhenServiceCreated(created, null);
		}
	}
}
