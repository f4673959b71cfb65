using System;

namespace Devart.Shell
{
	/// <summary>
	/// The running shell's services. The shell sets them when it starts; a service is resolved from the shell's container.
	/// </summary>
	public static class ServiceManager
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
			get { return container.IsRegistered<IVisualStyleService>() ? GetService<IVisualStyleService>() : null; }
		}

		/// <summary>
		/// Null where no image repository is registered (the command line).
		/// </summary>
		public static IImageRepository Images
		{
			get { return container.IsRegistered<IImageRepository>() ? GetService<IImageRepository>() : null; }
		}

		/// <summary>
		/// Runs background results on the UI thread; until the shell sets one, calls run on the caller's thread.
		/// </summary>
		public static System.ComponentModel.ISynchronizeInvoke SyncInvoke { get; set; } = new DirectSynchronizeInvoke();

		/// <summary>
		/// The container of a server type's services. The program serves one server type, so all share the shell's container.
		/// </summary>
		public static IIocContainer GetContainer (string provider)
		{
			return container;
		}

		/// <summary>
		/// Reports an error raised away from its caller (a background operation).
		/// </summary>
		public static void HandleException (object sender, Exception exception)
		{
			Common.Utils.Tracer.WriteException(exception);
			Console.Error.WriteLine(exception.Message);
		}
	}
}
