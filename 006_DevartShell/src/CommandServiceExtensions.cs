using Devart.Shell.Core.Interfaces.Services.Command;

namespace Devart.Shell
{
	public static class CommandServiceExtensions
	{
		/// <summary>
		/// Runs the registered command of that name and group; NotSupported where none is registered.
		/// </summary>
		public static CommandStatus InvokeCommand(this ICommandService commands, string name, string group, object instance)
		{
			ICommand command = commands.FindCommand(name, group);
			return command == null ? CommandStatus.NotSupported : commands.InvokeCommand(command, instance);
		}
	}
}
