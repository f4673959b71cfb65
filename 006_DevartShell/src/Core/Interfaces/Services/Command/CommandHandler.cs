namespace Devart.Shell.Core.Interfaces.Services.Command
{
	/// <summary>
	/// Runs or updates a command; status starts as Handled and may be set back to NotHandled.
	/// </summary>
	public delegate void CommandHandler(ICommand command, ref CommandStatus status, object instance);
}
