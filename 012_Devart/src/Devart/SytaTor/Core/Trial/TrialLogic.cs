/*
 * Adds activation and deactivation menu commands and a command-blocking filter for licensed
 * products, and does nothing for products whose info lacks license data. SetupUI, RegisterCommands
 * and RegisterCommandHandlers each place, define or wire the same two commands by name under the
 * "Standard" menu. OnShellStarted installs the filter and ties it to license events. Query
 * handlers keep one of the two commands visible, depending on whether the license has an owner.
 */
using System;

using Devart.Shell;
using Devart.Shell.Core.Interfaces.Services.Command;
using Devart.Shell.Integration.Interfaces;

namespace Devart.SytaTor.Core.Trial
{
	public class TrialLogic
	{
		private const string CommandMenu = "Standard";
		private const string CommandGroup = "Help";
		private const string CommandBarGroup = "CRHelpMenu";
		private readonly IProductInfo productInfo;
		/// <summary>
		/// Lazy, so the filter and activation implementations are created only when first used; the
		/// handlers tolerate a null activation object.
		/// </summary>
		private readonly Lazy<IBlockCommandsFilter> blockCommandsFilter;
		private readonly Lazy<IActivationCommands> activationCommands;

		private static readonly string CommandNameActivate = "ActivateProduct";
		private static readonly string CommandNameDeactivate = "DeactivateProduct";
		public TrialLogic(IProductInfo productInfo, Lazy<IBlockCommandsFilter> blockComandsFilter, Lazy<IActivationCommands> activationCommands)
		{
			this.productInfo = productInfo;
			this.blockCommandsFilter = blockComandsFilter;
			this.activationCommands = activationCommands;
		}

		protected IProductInfo ProductInfo => this.productInfo;

		/// <summary>
		/// Trial features apply only when the product info also implements ILicenseInfo.
		/// </summary>
		public bool IsTrialSupported => ProductInfo is ILicenseInfo;

		public void SetupUI(ICommandBarService bars, int menuPosition = 2010)
		{
			if (IsTrialSupported)  //skip activation commands for free editions
			{
				// Activate goes at menuPosition and Deactivate right after it; with the default
				// these are 2010 and 2011.
				bars.AddBarControl(
					CommandBarControlType.Menu,
					CommandNameActivate,
					CommandMenu,
					CommandBarGroup,
					menuPosition);
				bars.AddBarControl(
					CommandBarControlType.Menu,
					CommandNameDeactivate,
					CommandMenu,
					CommandBarGroup,
					menuPosition + 1);
			}
		}

		public void RegisterCommands(ICommandsIntegration commands)
		{
			if (IsTrialSupported)  //skip activation commands for free editions
			{
				commands.Add(CommandNameActivate, CommandMenu, CommandGroup, SR.ActivateProductCommandText, SR.ActivateProductCommandText, -1, CommandBehaviour.ShowAtTop);
				commands.Add(CommandNameDeactivate, CommandMenu, CommandGroup, SR.DeactivateProductCommandText, SR.DeactivateProductCommandText, -1, CommandBehaviour.ShowAtTop);
			}
		}

		public void RegisterCommandHandlers(ICommandHandlerRegistrator commandTarget)
		{

			if (IsTrialSupported)  //skip activation commands for free editions
			{
				commandTarget.RegisterCommandHandlers(CommandNameActivate, CommandMenu, _cmdActivateProduct, _cmdQueryActivateProduct);
				commandTarget.RegisterCommandHandlers(CommandNameDeactivate, CommandMenu, _cmdDeactivateProduct, _cmdQueryDeactivateProduct);
			}
		}

		public virtual void OnShellStarted()
		{
			if (IsTrialSupported && blockCommandsFilter != null)	//skip trial filter for free editions
				SetupBlockCommandsFilter(blockCommandsFilter.Value);
		}

		protected virtual void SetupBlockCommandsFilter(IBlockCommandsFilter commandsFilter)
		{
			ServiceManager.Commands.AddCommandsFilter(commandsFilter);
			// After the initial enable, each license event turns blocking off when licensed and on
			// when not. The handler updates the constructor's lazy filter, the same instance
			// OnShellStarted passes in.
			ServiceManager.Events.GetEvent<LicenseInfoEvent>().Subscribe(f => blockCommandsFilter.Value.Enabled = !f.IsLicensed);
			commandsFilter.Enabled = true;
		}

		void _cmdActivateProduct(ICommand sender, ref CommandStatus status, object par)
		{
 			// Nothing happens if the activation commands object is missing.
 			activationCommands?.Value?.Activate(this.ProductInfo);
		}

		void _cmdQueryActivateProduct(ICommand sender, ref CommandStatus status, object par)
		{
			// Shown and enabled only while the license has no owner; the deactivate query uses the
			// opposite test, so exactly one of the two appears.
			sender.Enabled = sender.Visible = (this.ProductInfo as ILicenseInfo)?.Owner == null;
			status = CommandStatus.Handled;
		}

		void _cmdDeactivateProduct(ICommand sender, ref CommandStatus status, object par)
		{
			activationCommands?.Value?.Deactivate(this.ProductInfo);
		}

		void _cmdQueryDeactivateProduct(ICommand sender, ref CommandStatus status, object par)
		{
			sender.Enabled = sender.Visible = (this.ProductInfo as ILicenseInfo)?.Owner != null;
			status = CommandStatus.Handled;
		}
	}
}
