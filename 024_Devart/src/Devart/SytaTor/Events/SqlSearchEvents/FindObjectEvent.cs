using Devart.Shell;

namespace Devart.SytaTor.Events.SqlSearchEvents
{
	/// <summary>
	/// Opens the search window searching objects by name and definition.
	/// </summary>
	public class FindObjectEvent : CompositePresentationEvent<FindEventArgs>
	{
	}
}
