namespace Devart.Shell.Studio.Events
{
	/// <summary>
	/// A control on a command bar was clicked.
	/// </summary>
	public class CommandBarItemClickEvent : CompositePresentationEvent<CommandBarItemClickEventArgs>
	{
	}
}
