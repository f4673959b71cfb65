using System;

namespace Devart.Shell
{
	public static class IocContainerBuilderExtensions
	{
		/// <summary>
		/// The child container of the shell's container keyed by the id (a provider's or a service type's GUID): what is
		/// registered there overrides the shell's registrations for that key alone.
		/// </summary>
		public static IIocContainerBuilder CreateContainer(this IIocContainerBuilder parent, Guid id)
		{
			return ServiceManager.GetContainer(id);
		}
	}
}
