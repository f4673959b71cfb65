namespace Devart.Shell
{
	/// <summary>
	/// The shell's event aggregator: one instance of each event type.
	/// </summary>
	public interface IEventsService : IEventAggregator
	{
	}
}
