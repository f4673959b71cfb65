/*
 * Contract for a module to register its commands through an ICommandsIntegration.
 */
namespace Devart.Shell.Integration.Interfaces
{
	public interface IModuleCommands
	{
		void RegisterCommands(ICommandsIntegration commands);
	}
}
