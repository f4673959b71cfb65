namespace Devart.Shell.UI
{
	/// <summary>
	/// The control a tool window hosts, made by its ToolWindowInfo.
	/// </summary>
	public interface IToolWindowControl
	{
	}
}
