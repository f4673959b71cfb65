using System;
using System.ComponentModel;

namespace Devart.Shell
{
	/// <summary>
	/// The studio's services. Each is null where the running shell registers none (the command line), except the error list,
	/// the command bars and SyncInvoke, which work without a window.
	/// </summary>
	public static partial class ServiceManager
	{
		public static T TryGetService<T> () where T : class
		{
			return container.IsRegistered<T>() ? container.Resolve<T>() : null;
		}

		/// <summary>
		/// Calls created with the service when it is registered, and destroying with it when the returned handle is disposed.
		/// </summary>
		public static IDisposable DoWhenServiceCreated<T> (Action<T> created, Action<T> destroying) where T : class
		{
			T service = TryGetService<T>();
			if (service == null)
				return new ServiceSubscription(null);
			created(service);
			return new ServiceSubscription(() => destroying?.Invoke(service));
		}

		public static IErrorListService ErrorList
		{
			get { return GetService<IErrorListService>(); }
		}

		/// <summary>
		/// The object that runs the shell's notifications on its thread; without a window they run at once on the caller's.
		/// </summary>
		public static ISynchronizeInvoke SyncInvoke
		{
			get { return TryGetService<ISynchronizeInvoke>() ?? ImmediateSynchronizeInvoke.Instance; }
		}

		public static ICommandBarService CommandBars
		{
			get
			{
				if (!container.IsRegistered<ICommandBarService>())
					container.RegisterSingletone<CommandBarService, ICommandBarService>();
				return GetService<ICommandBarService>();
			}
		}

		public static IWindowService Windows
		{
			get { return TryGetService<IWindowService>(); }
		}

		public static IDocumentService Documents
		{
			get { return TryGetService<IDocumentService>(); }
		}

		public static IUIShell UIShell
		{
			get { return TryGetService<IUIShell>(); }
		}

		public static IMessageService Messages
		{
			get { return TryGetService<IMessageService>(); }
		}

		public static IAnalyticsService Analytics
		{
			get { return TryGetService<IAnalyticsService>(); }
		}

		private sealed class ServiceSubscription : IDisposable
		{
			private Action release;

			public ServiceSubscription (Action release)
			{
				this.release = release;
			}

			public void Dispose ()
			{
				Action action = release;
				release = null;
				action?.Invoke();
			}
		}
	}
}
