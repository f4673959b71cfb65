using Devart.Shell.Integration.Interfaces;
using Devart.SytaTor.Common.MySql;

namespace Devart.SytaTor.MySql
{
	/// <summary>
	/// The MySQL provider's module: the services through which the parts reach a MySQL or MariaDB server.
	/// </summary>
	public abstract class MySqlProviderModule : IModuleBase, IModuleServices
	{
		public virtual void Attach(IShellIntegration shellIntegration)
		{
		}

		public virtual void Detach()
		{
		}

		/// <summary>
		/// The connections of this run, which the jobs resolve as IDataConnectionService.
		/// </summary>
		public virtual void RegisterServices(IServicesIntegration services)
		{
			services.RegisterService<IDataConnectionService>(new MySqlDataConnectionService());
			MySqlProviderServices.Register(Devart.Shell.ServiceManager.GetContainer(Constants.MySqlProviderId));
		}
	}
}
