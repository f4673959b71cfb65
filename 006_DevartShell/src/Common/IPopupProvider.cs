using System.Collections.Generic;
using Devart.Shell.Core.Interfaces.Services.Command;

namespace Devart.Shell.Common
{
	/// <summary>
	/// The commands of a context menu and the handlers that run them for the menu's objects.
	/// </summary>
	public interface IPopupProvider : ICommandTarget
	{
		IList<CommandInfo> GetPopupCommands(object context, ICommand command);
	}
}
