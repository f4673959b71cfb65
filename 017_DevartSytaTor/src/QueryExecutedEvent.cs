using Devart.Shell;

namespace Devart.SytaTor
{
	/// <summary>
	/// Published on the shell's event aggregator after a document has run a query.
	/// </summary>
	public class QueryExecutedEvent : CompositePresentationEvent<QueryExecutedEventArgs>
	{
	}
}
