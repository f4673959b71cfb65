using Devart.Shell.Core.Interfaces.Services.Command;
using Devart.Shell.Integration.Interfaces;

namespace Devart.Shell
{
	/// <summary>
	/// A module that keeps the integration object it is attached with; derived modules add services and commands, and the
	/// handlers of their commands through CommandTarget.
	/// </summary>
	public abstract class ModuleBase : IModuleBase, IModuleServices, IModuleCommands, ICommandTarget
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

		protected CommandTargetHelper CommandTarget { get; } = new CommandTargetHelper();

		public virtual CommandStatus InvokeCommand (ICommand command, object instance)
		{
			return CommandTarget.InvokeCommand(command, instance);
		}

		public virtual CommandStatus UpdateCommand (ICommand command, object instance)
		{
			return CommandTarget.UpdateCommand(command, instance);
		}
	}
}
