/*
 * Contract for registering commands and groups and testing for their presence.
 */
namespace Devart.Shell.Integration.Interfaces
{
	public interface ICommandsIntegration
	{
		/// <summary>
		/// When omitted, imageId defaults to -1 and behavior to None.
		/// </summary>
		void Add(string name, string group, string category, string text, string toolTip, int imageId = -1, CommandBehaviour behavior = CommandBehaviour.None);

		bool Contains(string commandName, string commandGroup);

		void AddGroup(string name);

		bool ContainsGroup(string name);
	}
}
