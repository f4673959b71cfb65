using System;
using System.Collections.Generic;
using System.Linq;

namespace Devart.Shell
{
	/// <summary>
	/// The table of command bars and their controls that modules fill; a window shell draws it.
	/// </summary>
	public class CommandBarService : ICommandBarService, IPopupService
	{
		private sealed class BarControl
		{
			public string Key;
			public int Order;
		}

		private readonly Dictionary<string, List<BarControl>> bars = new Dictionary<string, List<BarControl>>(StringComparer.OrdinalIgnoreCase);
		private readonly HashSet<string> added = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

		public void AddCommandBar (CommandBarType type, string name, string displayName = null, string parentBar = null, int order = -1, bool visible = false, string popupCommand = null, string popupCommandGroup = null, Guid menuId = default(Guid))
		{
			added.Add(name);
			if (!bars.ContainsKey(name))
				bars.Add(name, new List<BarControl>());
		}

		/// <summary>
		/// A control may come before its bar (the studio places its Database menu's commands before it adds the menu).
		/// </summary>
		public void AddBarControl (CommandBarControlType type, string command, string commandGroup, string commandBar, int order, object data = null, CommandBarItemFlags flags = CommandBarItemFlags.None)
		{
			if (!bars.TryGetValue(commandBar, out List<BarControl> controls))
				bars.Add(commandBar, controls = new List<BarControl>());
			controls.Add(new BarControl { Key = commandGroup + "." + command, Order = order });
		}

		public bool ContainsCommandBar (string name)
		{
			return added.Contains(name);
		}

		public IList<string> GetBarCommands (string commandBar)
		{
			return bars.TryGetValue(commandBar, out List<BarControl> controls) ? controls.OrderBy(c => c.Order).Select(c => c.Key).ToList() : new List<string>();
		}

		/// <summary>
		/// A context menu of the bar's commands ("group.name"); a bar without commands shows nothing.
		/// </summary>
		public void ShowPopup (string commandBar, System.Drawing.Point screenPoint, System.Windows.Forms.Control owner)
		{
			IList<string> commands = GetBarCommands(commandBar);
			if (commands.Count == 0)
				return;
			System.Windows.Forms.ContextMenuStrip menu = new System.Windows.Forms.ContextMenuStrip();
			foreach (string command in commands)
				menu.Items.Add(command);
			menu.Closed += (sender, e) => menu.Dispose();
			menu.Show(screenPoint);
		}

		private sealed class PopupCommand : Core.Interfaces.Services.Command.ICommand
		{
			public string Name { get; set; }

			public string Group { get; set; }

			public bool Enabled { get; set; } = true;

			public bool Checked { get; set; }

			public bool Visible { get; set; } = true;

			public string Text { get; set; }

			public string ToolTip { get; set; }

			public int ImageId { get; set; }
		}

		public void ShowPopup (System.Drawing.Point screenPoint, object instance, Common.IPopupProvider provider)
		{
			System.Windows.Forms.ContextMenuStrip menu = new System.Windows.Forms.ContextMenuStrip();
			AddPopupItems(menu.Items, instance, provider, null);
			if (menu.Items.Count == 0)
			{
				menu.Dispose();
				return;
			}
			menu.Closed += (sender, e) => menu.BeginInvoke(new System.Action(menu.Dispose));
			menu.Show(screenPoint);
		}

		/// <summary>
		/// The provider's visible commands of the menu (parent null) or of the parent command's sub-menu: a command with
		/// commands of its own opens them (asked again as it opens, as they may follow what was asked last), the others run.
		/// </summary>
		internal void AddPopupItems (System.Windows.Forms.ToolStripItemCollection items, object instance, Common.IPopupProvider provider, Core.Interfaces.Services.Command.ICommand parent)
		{
			IList<CommandInfo> infos = provider.GetPopupCommands(instance, parent);
			if (infos == null)
				return;
			foreach (CommandInfo info in infos)
			{
				Core.Interfaces.Services.Command.ICommand command = ServiceManager.Commands?.FindCommand(info.Name, info.Group) ?? new PopupCommand { Name = info.Name, Group = info.Group, Text = info.Text };
				UpdateCommand(command, instance, provider);
				if (!command.Visible)
					continue;
				System.Windows.Forms.ToolStripMenuItem item = new System.Windows.Forms.ToolStripMenuItem(command.Text ?? info.Text ?? info.Name);
				item.ToolTipText = command.ToolTip;
				item.Enabled = command.Enabled;
				AddPopupItems(item.DropDownItems, instance, provider, command);
				if (item.DropDownItems.Count > 0)
				{
					item.DropDownOpening += (sender, e) =>
					{
						item.DropDownItems.Clear();
						AddPopupItems(item.DropDownItems, instance, provider, command);
					};
				}
				else
					item.Click += (sender, e) => InvokeCommand(command, instance, provider);
				items.Add(item);
			}
		}

		public Core.Interfaces.Services.Command.CommandStatus UpdateCommand (Core.Interfaces.Services.Command.ICommand command, object instance, Common.IPopupProvider provider)
		{
			Core.Interfaces.Services.Command.CommandStatus status = provider.UpdateCommand(command, instance);
			if (status == Core.Interfaces.Services.Command.CommandStatus.NotSupported && ServiceManager.Commands != null)
				status = ServiceManager.Commands.UpdateCommand(command, instance);
			return status;
		}

		public Core.Interfaces.Services.Command.CommandStatus InvokeCommand (Core.Interfaces.Services.Command.ICommand command, object instance, Common.IPopupProvider provider)
		{
			UpdateCommand(command, instance, provider);
			if (!command.Enabled)
				return Core.Interfaces.Services.Command.CommandStatus.NotHandled;
			Core.Interfaces.Services.Command.CommandStatus status = provider.InvokeCommand(command, instance);
			if (status == Core.Interfaces.Services.Command.CommandStatus.NotSupported && ServiceManager.Commands != null)
				status = ServiceManager.Commands.InvokeCommand(command, instance);
			return status;
		}

		void IPopupService.ShowPopup (System.Drawing.Point screenPoint, object instance, Core.Interfaces.Services.Command.ICommandTarget target)
		{
			if (target is Common.IPopupProvider provider)
				ShowPopup(screenPoint, instance, provider);
		}

		/// <summary>
		/// The popup provider of a kind of database object; null, as this shell registers none.
		/// </summary>
		public Common.IPopupProvider GetPopupProvider (Type objectType)
		{
			return null;
		}
	}
}
