namespace Devart.Shell.Core.Interfaces.Services.Command
{
	/// <summary>
	/// A command target that takes handlers for its commands by name and group.
	/// </summary>
	public interface ICommandHandlerRegistrator
	{
		void RegisterCommandHandlers(string commandName, string commandGroup, CommandHandler invoke, CommandHandler update);
	}
}
