using Devart.Shell.Core.Interfaces.Services.Command;

namespace Devart.Shell
{
	/// <summary>
	/// Runs the command whose shortcut a key press is, for the target given (or the active one when null); true when a
	/// command ran.
	/// </summary>
	public interface IKeyboardProcessor
	{
		bool ProcessKey(int windowsKeyCode, int nativeKeyCode, ICommandTarget target);
	}
}
