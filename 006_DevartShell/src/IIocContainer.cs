using System;

namespace Devart.Shell
{
	public interface IIocContainer : IIocContainerBuilder
	{
		T Resolve<T>();

		T Resolve<T>(string name);

		object Resolve(Type serviceType);

		bool IsRegistered<T>();

		bool IsRegistered<T>(string name);

		/// <summary>
		/// A new T (or the implementation registered for it) built with the arguments given for the constructor parameters
		/// they fit, in order, and the container's services for the others.
		/// </summary>
		T Resolve<T>(params object[] arguments);

		/// <summary>
		/// The provider id the container was made for (ServiceManager.GetContainer); null for the shell's own.
		/// </summary>
		string Id { get; }

		/// <summary>
		/// The container of the provider (ServiceManager.GetContainer).
		/// </summary>
		IIocContainer this[string providerId] { get; }
	}
}
