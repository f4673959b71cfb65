/*
 * Stores registrations keyed by service type and optional name; a lookup that misses here falls
 * back to the Parent container before failing. A transient registration builds a new object on
 * each Resolve, a singleton builds one lazily and keeps it, and RegisterInstance stores a ready
 * object. The resolvers that take arguments instead try constructors from most to fewest
 * parameters. They fill the leading or matching parameters with the caller's arguments and the
 * rest from the container.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Devart.Shell
{
	/// <summary>
	/// The shell's container. A registered implementation is built through its public constructor with the most parameters, each parameter resolved from the container.
	/// </summary>
	public class IocContainer : IIocContainer
	{
		private sealed class Registration
		{
			public Type Implementation;
			public bool Singleton;
			/// <summary>
			/// Set up front by RegisterInstance, or on the first Resolve of a singleton; once set,
			/// it is returned instead of any new object.
			/// </summary>
			public object Instance;
		}

		private readonly Dictionary<string, Registration> registrations = new Dictionary<string, Registration>();
		private readonly object sync = new object();

		private static string Key (Type service, string name)
		{
			// The assembly-qualified type name plus the name; null and an empty name give the same
			// key.
			return service.AssemblyQualifiedName + "|" + (name ?? string.Empty);
		}

		private void Add (Type implementation, Type service, string name, bool singleton, object instance)
		{
			lock (sync)
			{
				// Registering the same type and name again replaces the earlier registration,
				// dropping any singleton it had built.
				registrations[Key(service, name)] = new Registration { Implementation = implementation, Singleton = singleton, Instance = instance };
			}
		}

		public void Register<TImplementation, TService> () where TImplementation : TService
		{
			Add(typeof(TImplementation), typeof(TService), null, false, null);
		}

		public void Register<TImplementation, TService> (string name) where TImplementation : TService
		{
			Add(typeof(TImplementation), typeof(TService), name, false, null);
		}

		public void RegisterSingletone<TImplementation, TService> () where TImplementation : TService
		{
			Add(typeof(TImplementation), typeof(TService), null, true, null);
		}

		public void RegisterSingletone<TImplementation, TService> (string name) where TImplementation : TService
		{
			Add(typeof(TImplementation), typeof(TService), name, true, null);
		}

		public void RegisterInstance<TService> (TService instance)
		{
			// With a null instance, the service type itself is recorded as the implementation.
			Add(instance?.GetType() ?? typeof(TService), typeof(TService), null, true, instance);
		}

		/// <summary>
		/// A new instance of the implementation registered for the service (under the name), built through the constructor
		/// whose first parameters take the arguments given; its other parameters are resolved from the container.
		/// </summary>
		public object ResolveWithArguments (Type serviceType, string name, object[] arguments)
		{
			Registration registration;
			lock (sync)
			{
				registrations.TryGetValue(Key(serviceType, name), out registration);
			}
			if (registration == null && Parent != null)
				return Parent.ResolveWithArguments(serviceType, name, arguments);
			if (registration == null)
				throw new InvalidOperationException(string.Format("No type is registered for {0}.", serviceType.FullName));
			// A stored instance is returned even when arguments are given, and the arguments are
			// then ignored.
			if (registration.Instance != null)
				return registration.Instance;
			foreach (ConstructorInfo constructor in registration.Implementation.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(c => !c.IsPrivate).OrderByDescending(c => c.GetParameters().Length))
			{
				ParameterInfo[] parameters = constructor.GetParameters();
				// Arguments bind by position, so a constructor with fewer parameters than
				// arguments cannot take them all.
				if (parameters.Length < arguments.Length)
					continue;
				bool fits = true;
				for (int i = 0; i < parameters.Length && fits; i++)
				{
					if (i < arguments.Length)
						fits = arguments[i] == null ? !parameters[i].ParameterType.IsValueType : parameters[i].ParameterType.IsInstanceOfType(arguments[i]);
					else
						fits = CanResolve(parameters[i].ParameterType);
				}
				// Example: arguments {conn} against the constructor (IDbConnection c, ILog log)
				// give c the value conn and resolve log, provided ILog is registered here or in a
				// parent.
				if (fits)
					return constructor.Invoke(parameters.Select((p, i) => i < arguments.Length ? arguments[i] : Resolve(p.ParameterType, null)).ToArray());
			}
			throw new InvalidOperationException(string.Format("No constructor of {0} takes the arguments given.", registration.Implementation.FullName));
		}

		public T Resolve<T> ()
		{
			return (T)Resolve(typeof(T), null);
		}

		public T Resolve<T> (string name)
		{
			return (T)Resolve(typeof(T), name);
		}

		public object Resolve (Type serviceType)
		{
			return Resolve(serviceType, null);
		}

		public bool IsRegistered<T> ()
		{
			return IsRegistered<T>(null);
		}

		public bool IsRegistered<T> (string name)
		{
			lock (sync)
			{
				if (registrations.ContainsKey(Key(typeof(T), name)))
					return true;
			}
			return Parent != null && Parent.CanResolve(typeof(T), name);
		}

		private object Resolve (Type serviceType, string name)
		{
			Registration registration;
			lock (sync)
			{
				registrations.TryGetValue(Key(serviceType, name), out registration);
			}
			if (registration == null)
			{
				// An unnamed IIocContainer request gets this container, so a constructor can take
				// the container that builds it.
				if (name == null && serviceType == typeof(IIocContainer))
					return this;
				if (Parent != null && Parent.CanResolve(serviceType, name))
					return Parent.Resolve(serviceType, name);
				// An unregistered concrete type is still built, but only when no name was asked
				// for.
				if (name == null && !serviceType.IsAbstract && !serviceType.IsInterface)
					return Create(serviceType);
				throw new InvalidOperationException(string.Format("No type is registered for {0}{1}.", serviceType.FullName, name == null ? string.Empty : " (" + name + ")"));
			}
			if (!registration.Singleton)
				return Create(registration.Implementation);
			// Locking the registration makes concurrent first calls build the singleton only once.
			lock (registration)
			{
				return registration.Instance ?? (registration.Instance = Create(registration.Implementation));
			}
		}

		private object Create (Type type)
		{
			ConstructorInfo constructor = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.Where(c => !c.IsPrivate)
				.OrderByDescending(c => c.GetParameters().Length)
				.FirstOrDefault(c => c.GetParameters().All(p => CanResolve(p.ParameterType)));
			// With no such constructor, Activator.CreateInstance calls the parameterless
			// constructor, public or not, and throws if there is none.
			if (constructor == null)
				return Activator.CreateInstance(type, true);
			object[] arguments = constructor.GetParameters().Select(p => Resolve(p.ParameterType, null)).ToArray();
			return constructor.Invoke(arguments);
		}

		private bool CanResolve (Type type)
		{
			// Counts only registered types and the container itself, so a parameter of an
			// unregistered concrete type makes a constructor ineligible even though Resolve could
			// build that type.
			return type == typeof(IIocContainer) || CanResolve(type, null);
		}

		private bool CanResolve (Type type, string name)
		{
			lock (sync)
			{
				if (registrations.ContainsKey(Key(type, name)))
					return true;
			}
			return Parent != null && Parent.CanResolve(type, name);
		}

		public string Id { get; internal set; }

		/// <summary>
		/// The container a provider's container falls back to for the services it has no registration of.
		/// </summary>
		internal IocContainer Parent { get; set; }

		public T Resolve<T> (params object[] arguments)
		{
			if (arguments == null || arguments.Length == 0)
				return Resolve<T>();
			// A first string argument that names a registration of T picks that registration and is not passed on.
			if (arguments[0] is string name && IsRegistered<T>(name))
				return arguments.Length == 1 ? Resolve<T>(name) : (T)ResolveWithArguments(typeof(T), name, arguments.Skip(1).ToArray());
			Registration registration;
			lock (sync)
			{
				registrations.TryGetValue(Key(typeof(T), null), out registration);
			}
			// Only the unnamed registration is looked up here; with none, the parent resolves if
			// it can, and otherwise T itself is built.
			if (registration == null && Parent != null && Parent.CanResolve(typeof(T), null))
				return Parent.Resolve<T>(arguments);
			// This path always builds a new object, even for a singleton or instance registration.
			Type type = registration?.Implementation ?? typeof(T);
			foreach (ConstructorInfo constructor in type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(c => !c.IsPrivate).OrderByDescending(c => c.GetParameters().Length))
			{
				ParameterInfo[] parameters = constructor.GetParameters();
				object[] values = new object[parameters.Length];
				int next = 0;
				bool fits = true;
				for (int i = 0; i < parameters.Length && fits; i++)
				{
					Type parameterType = parameters[i].ParameterType;
					// Parameters are matched greedily from left to right: each takes the next
					// argument if it fits, otherwise a resolved service, otherwise its default
					// value.
					if (next < arguments.Length && (arguments[next] == null ? !parameterType.IsValueType : parameterType.IsInstanceOfType(arguments[next])))
						values[i] = arguments[next++];
					else if (CanResolve(parameterType))
						values[i] = Resolve(parameterType, null);
					else if (parameters[i].HasDefaultValue)
						values[i] = parameters[i].DefaultValue;
					else
						fits = false;
				}
				// A constructor is used only when every argument was consumed. Example: arguments
				// {abc} against (ILog log, string text) with ILog registered resolve log, and text
				// takes abc.
				if (fits && next == arguments.Length)
					return (T)constructor.Invoke(values);
			}
			throw new InvalidOperationException(string.Format("No constructor of {0} takes the arguments given.", type.FullName));
		}

		public IIocContainer this[string providerId]
		{
			get { return ServiceManager.GetContainer(providerId); }
		}
	}
}
