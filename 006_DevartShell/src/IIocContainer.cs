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
		/// The provider id the container was made for (ServiceManager.GetContainer); null for the shell's own.
		/// </summary>
		string Id { get; }
	}
}
