using Devart.Shell.Integration.Interfaces;

namespace Devart.Shell
{
	/// <summary>
	/// A module that keeps the integration object it is attached with; derived modules add services and commands.
	/// </summary>
	public abstract class ModuleBase : IModuleBase, IModuleServices, IModuleCommands
	{
		protected IShellIntegration ShellIntegration { get; private set; }

		public virtual void Attach (IShellIntegration shellIntegration)
		{
			ShellIntegration = shellIntegration;
		}

		public virtual void Detach ()
		{
			ShellIntegration = null;
		}

		public virtual void RegisterServices (IServicesIntegration services)
		{
		}

		public virtual void RegisterCommands (ICommandsIntegration commands)
		{
		}
	}
}
