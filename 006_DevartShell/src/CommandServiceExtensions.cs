using Devart.Shell.Core.Interfaces.Services.Command;

namespace Devart.Shell
{
	public static class CommandServiceExtensions
	{
		/// <summary>
		/// Runs the command of that name and group on the instance; NotSupported when there is no such command.
		/// </summary>
		public static CommandStatus InvokeCommand(this ICommandService commands, string name, string group, object instance)
		{
			ICommand command = commands.FindCommand(name, group);
			return command == null ? CommandStatus.NotSupported : commands.InvokeCommand(command, instance);
		}
	}
}
