using System;
using System.Linq;

namespace Devart.Shell
{
	/// <summary>
	/// Resolves with arguments of the caller's: a registered service is built with the given
	/// arguments first, its other constructor parameters resolved from the container.
	/// </summary>
	public static class IocContainerExtentions
	{
		public static T Resolve<T> (this IIocContainer container, params object[] arguments)
		{
			if (arguments == null || arguments.Length == 0)
				return container.Resolve<T>();
			// The program's container builds a registered service as its registered implementation.
			if (container is IocContainer iocContainer)
				return iocContainer.Resolve<T>(arguments);
			Type type = typeof(T);
			var constructor = type.GetConstructors()
				.OrderByDescending(c => c.GetParameters().Length)
				.FirstOrDefault(c => c.GetParameters().Length >= arguments.Length
					&& c.GetParameters().Take(arguments.Length).Select((p, i) => arguments[i] == null || p.ParameterType.IsInstanceOfType(arguments[i])).All(ok => ok));
			if (constructor == null)
				throw new InvalidOperationException("No constructor of " + type + " takes the given arguments.");
			object[] values = constructor.GetParameters()
				.Select((p, i) => i < arguments.Length ? arguments[i] : container.Resolve(p.ParameterType))
				.ToArray();
			return (T)constructor.Invoke(values);
		}
	}
}
