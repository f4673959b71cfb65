namespace Devart.Shell.Core.Interfaces.Services.Command
{
	/// <summary>
	/// The shell's commands: FindCommand gives a registered command, InvokeCommand and UpdateCommand hand it to the
	/// command targets (the loaded modules that are ones) until one handles it.
	/// </summary>
	public interface ICommandService : ICommandTarget
	{
		ICommand FindCommand(string name, string group);

		CommandStatus InvokeCommand(ICommand command, object instance);

		CommandStatus UpdateCommand(ICommand command, object instance);

		/// <summary>
		/// A target asked before all others; a command it handles goes no further.
		/// </summary>
		void AddCommandsFilter(ICommandTarget filter);
	}
}
