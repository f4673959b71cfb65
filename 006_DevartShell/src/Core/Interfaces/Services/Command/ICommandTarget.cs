namespace Devart.Shell.Core.Interfaces.Services.Command
{
	/// <summary>
	/// An object that runs commands: Update sets a command's state, Invoke runs it.
	/// </summary>
	public interface ICommandTarget
	{
		CommandStatus InvokeCommand(ICommand command, object instance);

		CommandStatus UpdateCommand(ICommand command, object instance);
	}
}
