using System;
using System.Collections.Generic;

namespace Devart.Shell
{
	/// <summary>
	/// The shell's menus, toolbars and popups, and the command controls on them.
	/// </summary>
	public interface ICommandBarService
	{
		void AddCommandBar(CommandBarType type, string name, string displayName = null, string parentBar = null, int order = -1, bool visible = false, string popupCommand = null, string popupCommandGroup = null, Guid menuId = default(Guid));

		void AddBarControl(CommandBarControlType type, string command, string commandGroup, string commandBar, int order, object data = null, CommandBarItemFlags flags = CommandBarItemFlags.None);

		bool ContainsCommandBar(string name);

		/// <summary>
		/// The commands on a bar as "group.name", in their order.
		/// </summary>
		IList<string> GetBarCommands(string commandBar);

		/// <summary>
		/// Shows the popup bar at the screen point, over the owner control.
		/// </summary>
		void ShowPopup(string commandBar, System.Drawing.Point screenPoint, System.Windows.Forms.Control owner);

		/// <summary>
		/// Shows the provider's commands for the objects (instance) at the screen point.
		/// </summary>
		void ShowPopup(System.Drawing.Point screenPoint, object instance, Common.IPopupProvider provider);

		/// <summary>
		/// The provider's handler updates the command; a command it has none for goes to the command service.
		/// </summary>
		Core.Interfaces.Services.Command.CommandStatus UpdateCommand(Core.Interfaces.Services.Command.ICommand command, object instance, Common.IPopupProvider provider);

		/// <summary>
		/// Updates the command, then runs it through the provider's handler, or the command service's; a disabled command
		/// does not run and is NotHandled.
		/// </summary>
		Core.Interfaces.Services.Command.CommandStatus InvokeCommand(Core.Interfaces.Services.Command.ICommand command, object instance, Common.IPopupProvider provider);
	}
}
