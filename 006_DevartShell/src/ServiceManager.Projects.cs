namespace Devart.Shell
{
	public static partial class ServiceManager
	{
		/// <summary>
		/// The shell's projects; null where the running shell has none (the command line).
		/// </summary>
		public static IProjectService Projects
		{
			get { return TryGetService<IProjectService>(); }
		}

		public static bool IsServiceRegistered<T> () where T : class
		{
			return container != null && container.IsRegistered<T>();
		}
	}
}
