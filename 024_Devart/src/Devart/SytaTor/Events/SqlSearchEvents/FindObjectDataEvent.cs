using Devart.Shell;

namespace Devart.SytaTor.Events.SqlSearchEvents
{
	/// <summary>
	/// Opens the search window searching the data of tables.
	/// </summary>
	public class FindObjectDataEvent : CompositePresentationEvent<FindEventArgs>
	{
	}
}
