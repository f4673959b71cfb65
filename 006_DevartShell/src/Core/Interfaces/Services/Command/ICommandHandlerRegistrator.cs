namespace Devart.Shell.Core.Interfaces.Services.Command
{
	/// <summary>
	/// Takes the handlers that run (invoke) and update a command, found by its name and group.
	/// </summary>
	public interface ICommandHandlerRegistrator
	{
		void RegisterCommandHandlers(string commandName, string commandGroup, CommandHandler invoke, CommandHandler update);
	}
}
