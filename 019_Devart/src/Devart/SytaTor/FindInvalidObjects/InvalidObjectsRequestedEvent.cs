namespace Devart.SytaTor.FindInvalidObjects
{
	/// <summary>
	/// Asks the Find Invalid Objects window to take a connection and the databases to search.
	/// </summary>
	public class InvalidObjectsRequestedEvent : Devart.Shell.CompositePresentationEvent<InvalidObjectsRequest>
	{
	}
}
