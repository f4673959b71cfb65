using Devart.Shell;

namespace Devart.SytaTor.Compare.MySql
{
	/// <summary>
	/// Serves the MySQL comparison engine from the shell's container and from the MySQL provider's
	/// container, where the comparison's callers look for it.
	/// </summary>
	[IocRegistration]
	class MySqlComparisonServiceRegistration : IIocModuleRegistration
	{
		public void Register(IIocContainerBuilder builder)
		{
			MySqlComparisonService service = new MySqlComparisonService();
			builder.RegisterInstance<IComparisonService>(service);
			ServiceManager.GetContainer(Constants.MySqlProviderId).RegisterInstance<IComparisonService>(service);
		}
	}
}
