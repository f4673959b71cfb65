using Devart.Shell;
using Devart.SytaTor.SourceControl;

namespace SourceControlActions
{
	/// <summary>
	/// A link's settings changed: the source-control document showing the link refreshes.
	/// </summary>
	internal class LinkChangedEvent : CompositePresentationEvent<EventArgs<IDatabaseToVersionControlLink>>
	{
	}
}
