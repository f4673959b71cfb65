using System.Collections.Generic;
using System.Linq;
using Devart.Shell.Core.Interfaces.Services.Command;

namespace Devart.Shell.Common
{
	/// <summary>
	/// A context menu's commands: Initialize registers each command (name, group, order, kind; a sub-menu's under its menu
	/// command) and its handlers, on first use; the menu lists them in their order.
	/// </summary>
	public class PopupProvider : IPopupProvider, ICommandHandlerRegistrator
	{
		private sealed class Entry
		{
			public CommandInfo Info;
			public int Order;
			public CommandBarControlType Type;
			public string ParentName;
			public string ParentGroup;
		}

		private readonly CommandTargetHelper handlers = new CommandTargetHelper();
		private readonly List<Entry> entries = new List<Entry>();
		private bool initialized;

		public string CommandGroup { get; set; }

		protected virtual void Initialize(string cmdPrefix, string commandGroup)
		{
		}

		protected void RegisterCommandInfo(string commandName, string commandGroup, int order, CommandBarControlType type)
		{
			entries.Add(new Entry { Info = new CommandInfo { Name = commandName, Group = commandGroup, Text = commandName }, Order = order, Type = type });
		}

		public void RegisterCommandHandlers(string commandName, string commandGroup, CommandHandler invoke, CommandHandler update)
		{
			handlers.RegisterCommandHandlers(commandName, commandGroup, invoke, update);
		}

		/// <summary>
		/// The menu's own commands (command null), else the sub-menu's of the command given; null when it has none.
		/// </summary>
		public virtual IList<CommandInfo> GetPopupCommands(object context, ICommand command)
		{
			EnsureInitialized();
			List<CommandInfo> commands = entries.Where(e => command == null ? e.ParentName == null : e.ParentName == command.Name && e.ParentGroup == command.Group)
				.OrderBy(e => e.Order).Select(e => e.Info).ToList();
			return command == null || commands.Count > 0 ? commands : null;
		}

		public virtual CommandStatus UpdateCommand(ICommand command, object instance)
		{
			EnsureInitialized();
			return handlers.UpdateCommand(command, instance);
		}

		public virtual CommandStatus InvokeCommand(ICommand command, object instance)
		{
			EnsureInitialized();
			return handlers.InvokeCommand(command, instance);
		}

		/// <summary>
		/// A command of the sub-menu of the menu command given (parentName, parentGroup).
		/// </summary>
		protected void RegisterCommandInfo(string commandName, string commandGroup, string parentName, string parentGroup, int order, CommandBarControlType type)
		{
			entries.Add(new Entry { Info = new CommandInfo { Name = commandName, Group = commandGroup, Text = commandName }, Order = order, Type = type, ParentName = parentName, ParentGroup = parentGroup });
		}

		private void EnsureInitialized()
		{
			if (initialized)
				return;
			initialized = true;
			Initialize(CommandGroup, CommandGroup);
		}
	}
}
