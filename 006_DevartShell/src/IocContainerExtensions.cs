using System;

namespace Devart.Shell
{
	/// <summary>
	/// Resolution with constructor arguments.
	/// </summary>
	public static class IocContainerExtensions
	{
		/// <summary>
		/// The registered service; where T is not registered and arguments are given, a new T built from them.
		/// </summary>
		public static T Resolve<T> (this IIocContainer container, params object[] args)
		{
			if (container.IsRegistered<T>() || args == null || args.Length == 0)
			{
				return container.Resolve<T>();
			}
			return (T)Activator.CreateInstance(typeof(T), args);
		}
	}
}
