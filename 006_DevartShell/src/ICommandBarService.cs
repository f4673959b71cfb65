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
	}
}
