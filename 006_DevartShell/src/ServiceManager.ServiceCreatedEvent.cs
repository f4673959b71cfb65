using System;

namespace Devart.Shell
{
	public static partial class ServiceManager
	{
		/// <summary>
		/// A service registered after its callers asked for it (its type's GUID and the service). The shell registers its
		/// services as it starts, before any document, so in this program it is not raised.
		/// </summary>
		public static event Action<Guid, object> ServiceCreated;
	}
}
