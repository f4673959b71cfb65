using System;
using System.Collections.Generic;
using System.Linq;

namespace Devart.Shell
{
	/// <summary>
	/// The table of command bars and their controls that modules fill; a window shell draws it: the menus under "CRMainMenu"
	/// as its main menu (CreateMainMenu), a popup bar as a context menu.
	/// </summary>
	public class CommandBarService : ICommandBarService, IPopupService
	{
		/// <summary>
		/// The bar the main window's menus are under.
		/// </summary>
		public const string MainMenu = "CRMainMenu";

		private sealed class BarControl
		{
			public string Key;
			public int Order;
			public CommandBarControlType Type;
			public string Command;
			public string Group;
			public object Data;
			public CommandBarItemFlags Flags;
		}

		private sealed class Bar
		{
			public CommandBarType Type;
			public string DisplayName;
			public string ParentBar;
			public int Order;
			public string PopupCommand;
			public string PopupCommandGroup;
		}

		private readonly Dictionary<string, List<BarControl>> bars = new Dictionary<string, List<BarControl>>(StringComparer.OrdinalIgnoreCase);
		private readonly Dictionary<string, Bar> added = new Dictionary<string, Bar>(StringComparer.OrdinalIgnoreCase);

		/// <summary>
		/// A bar added again keeps what it was first added with.
		/// </summary>
		public void AddCommandBar (CommandBarType type, string name, string displayName = null, string parentBar = null, int order = -1, bool visible = false, string popupCommand = null, string popupCommandGroup = null, Guid menuId = default(Guid))
		{
			if (!added.ContainsKey(name))
				added.Add(name, new Bar { Type = type, DisplayName = displayName, ParentBar = parentBar, Order = order, PopupCommand = popupCommand, PopupCommandGroup = popupCommandGroup });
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
			controls.Add(new BarControl { Key = commandGroup + "." + command, Order = order, Type = type, Command = command, Group = commandGroup, Data = data, Flags = flags });
		}

		public bool ContainsCommandBar (string name)
		{
			return added.ContainsKey(name);
		}

		public IList<string> GetBarCommands (string commandBar)
		{
			return bars.TryGetValue(commandBar, out List<BarControl> controls) ? controls.OrderBy(c => c.Order).Select(c => c.Key).ToList() : new List<string>();
		}

		/// <summary>
		/// A context menu of the bar's commands, each running its command; a bar without commands shows nothing.
		/// </summary>
		public void ShowPopup (string commandBar, System.Drawing.Point screenPoint, System.Windows.Forms.Control owner)
		{
			System.Windows.Forms.ContextMenuStrip menu = new System.Windows.Forms.ContextMenuStrip();
			AddBarItems(menu.Items, commandBar);
			if (menu.Items.Count == 0)
			{
				menu.Dispose();
				return;
			}
			menu.Closed += (sender, e) => menu.BeginInvoke(new System.Action(menu.Dispose));
			menu.Show(screenPoint);
		}

		/// <summary>
		/// The main window's menu: the menus under "CRMainMenu" in their order, and each registered command with a text that
		/// no menu holds under its category's menu ("CR" + category + "Menu", or a menu of the category's name). A menu is
		/// filled again as it opens: its commands visible, enabled and checked as UpdateCommand answers then.
		/// </summary>
		public System.Windows.Forms.MenuStrip CreateMainMenu (IEnumerable<CommandInfo> commands)
		{
			HashSet<string> held = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			CollectHeld(MainMenu, held);
			// A command named as a bar opens it, so the bar's commands are held too.
			foreach (CommandInfo info in commands.Where(info => !held.Contains(info.Group + "." + info.Name) && bars.ContainsKey(info.Name)).ToList())
				CollectHeld(info.Name, held);
			Dictionary<string, List<CommandInfo>> byMenu = new Dictionary<string, List<CommandInfo>>(StringComparer.OrdinalIgnoreCase);
			foreach (CommandInfo info in commands)
			{
				if (string.IsNullOrEmpty(info.Category) || string.IsNullOrEmpty(info.Text) || held.Contains(info.Group + "." + info.Name))
					continue;
				string menu = held.Contains("CR" + info.Category + "Menu") ? "CR" + info.Category + "Menu" : info.Category;
				if (!byMenu.TryGetValue(menu, out List<CommandInfo> list))
					byMenu.Add(menu, list = new List<CommandInfo>());
				list.Add(info);
			}
			System.Windows.Forms.MenuStrip strip = new System.Windows.Forms.MenuStrip();
			List<KeyValuePair<string, Bar>> menus = added.Where(bar => string.Equals(bar.Value.ParentBar, MainMenu, StringComparison.OrdinalIgnoreCase)).OrderBy(bar => bar.Value.Order).ToList();
			menus.AddRange(byMenu.Keys.Where(name => !added.ContainsKey(name)).OrderBy(name => name).Select(name => new KeyValuePair<string, Bar>(name, new Bar { DisplayName = name })));
			foreach (KeyValuePair<string, Bar> menu in menus)
			{
				List<CommandInfo> extra;
				byMenu.TryGetValue(menu.Key, out extra);
				System.Windows.Forms.ToolStripMenuItem item = new System.Windows.Forms.ToolStripMenuItem(menu.Value.DisplayName ?? menu.Key);
				System.Action fill = () =>
				{
					item.DropDownItems.Clear();
					AddBarItems(item.DropDownItems, menu.Key);
					if (extra != null && item.DropDownItems.Count > 0)
						item.DropDownItems.Add(new System.Windows.Forms.ToolStripSeparator());
					foreach (CommandInfo info in extra ?? new List<CommandInfo>())
						AddCommandItem(item.DropDownItems, info.Name, info.Group, null);
				};
				fill();
				if (item.DropDownItems.Count == 0)
					continue;
				item.DropDownOpening += (sender, e) => fill();
				strip.Items.Add(item);
			}
			return strip;
		}

		/// <summary>
		/// The main window's toolbars, each a plain tool strip of its bar's commands as text buttons (a command with a popup
		/// bar, such as Open's recent files, a split button whose arrow opens it), filled again when its commands' state has
		/// changed (looked at a few times a second).
		/// </summary>
		public IEnumerable<System.Windows.Forms.ToolStrip> CreateToolbars ()
		{
			foreach (KeyValuePair<string, Bar> bar in added.Where(bar => bar.Value.Type == CommandBarType.Toolbar).OrderBy(bar => bar.Value.Order).ToList())
			{
				System.Windows.Forms.ToolStrip strip = new System.Windows.Forms.ToolStrip { Name = bar.Key, Text = bar.Value.DisplayName };
				string shown = null;
				EventHandler look = (sender, e) =>
				{
					string state = string.Join("|", bars[bar.Key].Select(control => ServiceManager.Commands?.FindCommand(control.Command, control.Group)).Where(command => command != null)
						.Select(command => ServiceManager.Commands.UpdateCommand(command, null) + command.Visible.ToString() + command.Enabled + command.Text));
					if (state == shown)
						return;
					shown = state;
					strip.Items.Clear();
					AddBarItems(strip.Items, bar.Key, true);
				};
				look(null, EventArgs.Empty);
				// Looked at a few times a second rather than on every idle: each look asks every command's status.
				System.Windows.Forms.Timer refresh = new System.Windows.Forms.Timer { Interval = 300 };
				refresh.Tick += look;
				refresh.Start();
				strip.Disposed += (sender, e) => refresh.Dispose();
				yield return strip;
			}
		}

		/// <summary>
		/// The commands and bars a bar holds, and those of the bars under it, its popups and the bars its commands open.
		/// </summary>
		private void CollectHeld (string commandBar, HashSet<string> held)
		{
			if (!held.Add(commandBar))
				return;
			foreach (KeyValuePair<string, Bar> child in added.Where(bar => string.Equals(bar.Value.ParentBar, commandBar, StringComparison.OrdinalIgnoreCase)))
				CollectHeld(child.Key, held);
			if (!bars.TryGetValue(commandBar, out List<BarControl> controls))
				return;
			foreach (BarControl control in controls)
			{
				held.Add(control.Key);
				string popup = PopupBar(control);
				if (popup != null)
					CollectHeld(popup, held);
			}
		}

		/// <summary>
		/// The bar a control opens: a popup control's bar, or the bar named as its command; null for none.
		/// </summary>
		private string PopupBar (BarControl control)
		{
			if ((control.Type == CommandBarControlType.Popup || control.Type == CommandBarControlType.SubItemMenu || control.Type == CommandBarControlType.CommandFileOpen) && control.Data is string popup)
				return popup;
			return bars.ContainsKey(control.Command) ? control.Command : null;
		}

		/// <summary>
		/// The items of a bar: its controls and the bars under it, in their order; a control beginning a group has a separator
		/// before it, a bar or popup opens its own items, a command runs.
		/// </summary>
		internal void AddBarItems (System.Windows.Forms.ToolStripItemCollection items, string commandBar, bool toolbar = false)
		{
			List<KeyValuePair<int, System.Action>> entries = new List<KeyValuePair<int, System.Action>>();
			if (bars.TryGetValue(commandBar, out List<BarControl> controls))
			{
				foreach (BarControl control in controls)
				{
					entries.Add(new KeyValuePair<int, System.Action>(control.Order, () =>
					{
						if ((control.Flags & CommandBarItemFlags.BeginGroup) != 0 && items.Count > 0)
							items.Add(new System.Windows.Forms.ToolStripSeparator());
						AddCommandItem(items, control.Command, control.Group, PopupBar(control), toolbar);
					}));
				}
			}
			foreach (KeyValuePair<string, Bar> child in added.Where(bar => string.Equals(bar.Value.ParentBar, commandBar, StringComparison.OrdinalIgnoreCase)))
				entries.Add(new KeyValuePair<int, System.Action>(child.Value.Order, () => AddSubMenu(items, child.Key, child.Value)));
			foreach (KeyValuePair<int, System.Action> entry in entries.OrderBy(entry => entry.Key))
				entry.Value();
		}

		/// <summary>
		/// A bar under another: shown while its popup command (if any) is visible, and when it holds items.
		/// </summary>
		private void AddSubMenu (System.Windows.Forms.ToolStripItemCollection items, string name, Bar bar)
		{
			if (bar.PopupCommand != null)
			{
				Core.Interfaces.Services.Command.ICommand command = ServiceManager.Commands?.FindCommand(bar.PopupCommand, bar.PopupCommandGroup);
				if (command != null)
				{
					ServiceManager.Commands.UpdateCommand(command, null);
					if (!command.Visible)
						return;
				}
			}
			System.Windows.Forms.ToolStripMenuItem item = new System.Windows.Forms.ToolStripMenuItem(bar.DisplayName ?? name);
			FillAsItOpens(item, name);
			if (item.DropDownItems.Count == 0)
				return;
			items.Add(item);
		}

		/// <summary>
		/// Fills the item's drop-down with the bar's items now and again each time it opens.
		/// </summary>
		private void FillAsItOpens (System.Windows.Forms.ToolStripMenuItem item, string commandBar)
		{
			AddBarItems(item.DropDownItems, commandBar);
			item.DropDownOpening += (sender, e) =>
			{
				item.DropDownItems.Clear();
				AddBarItems(item.DropDownItems, commandBar);
			};
		}

		/// <summary>
		/// A registered command's item, as UpdateCommand leaves it: none when it is invisible or has no text; of commands of
		/// one text in a menu (one registered under two groups) the menu shows one, a handled one before one no target
		/// answers. It opens the popup bar's items (or the bar named as the command), or runs the command on click.
		/// </summary>
		private void AddCommandItem (System.Windows.Forms.ToolStripItemCollection items, string name, string group, string popupBar, bool toolbar = false)
		{
			Core.Interfaces.Services.Command.ICommand command = ServiceManager.Commands?.FindCommand(name, group);
			if (command == null)
				return;
			Core.Interfaces.Services.Command.CommandStatus status = ServiceManager.Commands.UpdateCommand(command, null);
			if (!command.Visible || string.IsNullOrEmpty(command.Text))
				return;
			if (toolbar && popupBar != null)
			{
				System.Windows.Forms.ToolStripSplitButton split = new System.Windows.Forms.ToolStripSplitButton(command.Text.Replace("&", string.Empty)) { Enabled = command.Enabled, ToolTipText = command.ToolTip };
				AddBarItems(split.DropDownItems, popupBar);
				split.DropDownOpening += (sender, e) =>
				{
					split.DropDownItems.Clear();
					AddBarItems(split.DropDownItems, popupBar);
				};
				split.ButtonClick += (sender, e) => ServiceManager.Commands.InvokeCommand(command, null);
				items.Add(split);
				return;
			}
			System.Windows.Forms.ToolStripMenuItem same = items.OfType<System.Windows.Forms.ToolStripMenuItem>().FirstOrDefault(shown => shown.Text == command.Text);
			if (same != null && (status == Core.Interfaces.Services.Command.CommandStatus.NotSupported || !Equals(same.Tag, Core.Interfaces.Services.Command.CommandStatus.NotSupported)))
				return;
			if (same != null)
				items.Remove(same);
			System.Windows.Forms.ToolStripMenuItem item = new System.Windows.Forms.ToolStripMenuItem(command.Text) { Enabled = command.Enabled, Checked = command.Checked, ToolTipText = command.ToolTip, Tag = status };
			popupBar = popupBar ?? (bars.ContainsKey(name) ? name : null);
			if (popupBar != null)
				FillAsItOpens(item, popupBar);
			if (item.DropDownItems.Count == 0)
				item.Click += (sender, e) => ServiceManager.Commands.InvokeCommand(command, null);
			items.Add(item);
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
