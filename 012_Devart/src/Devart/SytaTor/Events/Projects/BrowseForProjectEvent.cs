using Devart.Shell;

namespace Devart.SytaTor.Events.Projects
{
	/// <summary>
	/// Published to have the shell's project browser answer a BrowseForProjectEventArgs.
	/// </summary>
	public class BrowseForProjectEvent : CompositePresentationEvent<BrowseForProjectEventArgs>
	{
	}
}
