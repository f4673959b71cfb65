namespace Devart.Shell.Core.Interfaces.Services.Command
{
	/// <summary>
	/// Runs a registered command by its name and group.
	/// </summary>
	public static class CommandServiceExtensions
	{
		public static CommandStatus InvokeCommand(this ICommandService commands, string name, string group, object instance = null)
		{
			ICommand command = commands.FindCommand(name, group);
			return command == null ? CommandStatus.NotSupported : commands.InvokeCommand(command, instance);
		}
	}
}
