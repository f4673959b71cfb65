using System;

namespace Devart.Shell
{
	/// <summary>
	/// The running shell's services. The shell sets them when it starts; a service is resolved from the shell's container.
	/// </summary>
	public static partial class ServiceManager
	{
		private static IIocContainer container = new IocContainer();

		public static IShell Shell { get; internal set; }

		public static IFeaturesContainer Features { get; internal set; } = new FeaturesContainer();

		public static IIocContainer Container
		{
			get { return container; }
			internal set { container = value; }
		}

		public static IIocContainer GetContainer ()
		{
			return container;
		}

		public static T GetService<T> ()
		{
			return container.Resolve<T>();
		}

		public static IEventsService Events
		{
			get { return GetService<IEventsService>(); }
		}

		public static IOptionService Options
		{
			get { return GetService<IOptionService>(); }
		}

		/// <summary>
		/// Null where no visual style is registered (the command line).
		/// </summary>
		public static IVisualStyleService VisualStyle
		{
			get { return TryGetService<IVisualStyleService>(); }
		}

		private static readonly System.Collections.Generic.Dictionary<string, IIocContainer> providerContainers = new System.Collections.Generic.Dictionary<string, IIocContainer>(StringComparer.OrdinalIgnoreCase);
		private static IIocContainer providerContainersOwner;

		/// <summary>
		/// The container of one provider's services (its parser, its lexer...): one for each provider id, made on first use,
		/// new again when the shell's container changes.
		/// </summary>
		public static IIocContainer GetContainer (Guid providerId)
		{
			return GetContainer(providerId.ToString("D"));
		}

		public static IIocContainer GetContainer (string providerId)
		{
			lock (providerContainers)
			{
				if (providerContainersOwner != container)
				{
					providerContainers.Clear();
					providerContainersOwner = container;
				}
				if (!providerContainers.TryGetValue(providerId, out IIocContainer providerContainer))
					providerContainers[providerId] = providerContainer = new IocContainer { Id = providerId, Parent = container as IocContainer };
				return providerContainer;
			}
		}

		/// <summary>
		/// Null where no image repository is registered (the command line).
		/// </summary>
		public static IImageRepository Images
		{
			get { return TryGetService<IImageRepository>(); }
		}
	}
}
