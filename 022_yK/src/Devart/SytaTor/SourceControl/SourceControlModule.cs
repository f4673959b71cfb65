/*
 * Connects the source-control commands to the shell and turns each invocation into an asynchronous
 * operation on the engine passed as the command's instance. RegisterCommands adds the command
 * group. RegisterServices binds the commit, get-latest and refresh handlers, which share one
 * enable check, and the ICommandTarget methods forward to the helper that holds those bindings.
 * Each invoke handler ignores instances that are not an engine, starts the operation without
 * awaiting it and records its task in Operation.
 */
using System;
using System.Threading.Tasks;
using Devart.Shell;
using Devart.Shell.Core.Interfaces.Services.Command;
using Devart.Shell.Integration.Interfaces;
using Devart.SytaTor.SourceControl.Actions.Logic;

namespace Devart.SytaTor.SourceControl
{
	/// <summary>
	/// A provider's source-control module: it registers the source-control commands and runs
	/// commit, get latest and refresh on the engine of the linked database the command is given
	/// (the source-control document's). Commit and get latest check the licence first. The
	/// operation runs on; Operation is the last one started.
	/// </summary>
	public abstract class SourceControlModule : IModuleBase, IModuleCommands, IModuleServices, ICommandTarget
	{
		private readonly CommandTargetHelper commandTargetHelper = new CommandTargetHelper();

		protected SourceControlModule(string providerId)
		{
			ProviderId = providerId;
		}

		public string ProviderId { get; }

		internal Task Operation { get; private set; }

		public virtual void Attach(IShellIntegration shellIntegration)
		{
		}

		public virtual void Detach()
		{
		}

		public virtual void RegisterCommands(ICommandsIntegration commands)
		{
			// Registers the group only when it is absent, so a second module sharing the shell
			// does not add the same commands again.
			if (!commands.ContainsGroup("SourceControl"))
				SourceControlActions.SourceControlCommands.RegisterCommands(commands);
		}

		public virtual void RegisterServices(IServicesIntegration services)
		{
			commandTargetHelper.RegisterCommandHandlers("CommitChanges", "SourceControl", Commit_Invoke, Operation_Update);
			commandTargetHelper.RegisterCommandHandlers("GetLatestChanges", "SourceControl", GetLatest_Invoke, Operation_Update);
			commandTargetHelper.RegisterCommandHandlers("Refresh", "SourceControl", Refresh_Invoke, Operation_Update);
			new LinkCommandHandlers().Register(commandTargetHelper);
		}

		public CommandStatus InvokeCommand(ICommand command, object instance)
		{
			return commandTargetHelper.InvokeCommand(command, instance);
		}

		public CommandStatus UpdateCommand(ICommand command, object instance)
		{
			return commandTargetHelper.UpdateCommand(command, instance);
		}

		private static void ValidateLicense()
		{
			(ServiceManager.Shell.ProductInfo as ILicenseInfo)?.ValidateLicense(true);
		}

		private void Operation_Update(ICommand command, ref CommandStatus status, object instance)
		{
			// Enables all three commands only for an engine that is not busy; status is left as it
			// is.
			command.Enabled = instance is SourceControlEngine engine && !engine.IsBusy;
		}

		private void Commit_Invoke(ICommand command, ref CommandStatus status, object instance)
		{
			if (!(instance is SourceControlEngine engine))
				return;
			// Runs before the engine call, so if validation throws, the commit never starts.
			ValidateLicense();
			// Replaces any earlier task in Operation; the commit starts with a null first
			// argument, an empty string and no cancellation.
			Operation = engine.CommitAsync(null, string.Empty, default(System.Threading.CancellationToken));
			status = CommandStatus.Handled;
		}

		private void GetLatest_Invoke(ICommand command, ref CommandStatus status, object instance)
		{
			if (!(instance is SourceControlEngine engine))
				return;
			ValidateLicense();
			Operation = engine.GetLatestAsync(null, default(System.Threading.CancellationToken));
			status = CommandStatus.Handled;
		}

		private void Refresh_Invoke(ICommand command, ref CommandStatus status, object instance)
		{
			if (!(instance is SourceControlEngine engine))
				return;
			// Refresh skips the licence check that commit and get latest make.
			Operation = engine.RefreshAsync(default(System.Threading.CancellationToken));
			status = CommandStatus.Handled;
		}
	}
}
