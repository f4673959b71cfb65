namespace Devart.Shell
{
	/// <summary>
	/// Marks a tool-window control whose window the shell may show by itself (when a command of its own runs).
	/// </summary>
	public interface IAutoShowToolWindow
	{
	}
}
