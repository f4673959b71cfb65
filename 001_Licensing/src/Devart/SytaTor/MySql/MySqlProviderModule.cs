using Devart.Shell.Integration.Interfaces;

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

		public virtual void RegisterServices(IServicesIntegration services)
		{
		}
	}
}
