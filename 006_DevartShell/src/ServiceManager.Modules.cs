namespace Devart.Shell
{
	public static partial class ServiceManager
	{
		/// <summary>
		/// The modules the shell loaded (none before it loads them).
		/// </summary>
		public static IModuleService Modules
		{
			get { return Container.IsRegistered<IModuleService>() ? Container.Resolve<IModuleService>() : new ModuleService(new object[0]); }
		}
	}
}
