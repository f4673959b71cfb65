namespace Devart.Shell
{
	public static partial class ServiceManager
	{
		/// <summary>
		/// Registers the instance as the shell's service T.
		/// </summary>
		public static void RegisterService<T> (T service)
		{
			container.RegisterInstance(service);
		}
	}
}
