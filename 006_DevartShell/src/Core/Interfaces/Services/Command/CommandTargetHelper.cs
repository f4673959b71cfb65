/*
 * Maps each group and name pair, ignoring case, to an invoke handler and an update handler. Both
 * public calls go through Call, which picks slot 0 or 1, starts the status at Handled and lets the
 * handler change it through its ref parameter.
 */
using System;
using System.Collections.Generic;

namespace Devart.Shell.Core.Interfaces.Services.Command
{
	/// <summary>
	/// The handlers a command target registered for its commands by name and group; a command without handlers is
	/// NotSupported.
	/// </summary>
	public class CommandTargetHelper : ICommandHandlerRegistrator
	{
		private readonly Dictionary<string, CommandHandler[]> handlers = new Dictionary<string, CommandHandler[]>(StringComparer.OrdinalIgnoreCase);

		private static string Key(string name, string group)
		{
			return group + "." + name;
		}

		public void RegisterCommandHandlers(string commandName, string commandGroup, CommandHandler invoke, CommandHandler update)
		{
			// Registering the same command again replaces both handlers, so passing null for one
			// of them drops it.
			handlers[Key(commandName, commandGroup)] = new[] { invoke, update };
		}

		public CommandStatus InvokeCommand(ICommand command, object instance)
		{
			return Call(command, instance, 0);
		}

		public CommandStatus UpdateCommand(ICommand command, object instance)
		{
			return Call(command, instance, 1);
		}

		private CommandStatus Call(ICommand command, object instance, int index)
		{
			// A null command, an unknown key or an empty slot all give NotSupported without
			// calling anything.
			if (command == null || !handlers.TryGetValue(Key(command.Name, command.Group), out CommandHandler[] pair) || pair[index] == null)
				return CommandStatus.NotSupported;
			CommandStatus status = CommandStatus.Handled;
			pair[index](command, ref status, instance);
			return status;
		}
	}
}
