namespace Devart.Shell
{
	/// <summary>
	/// The shell's event aggregator: one instance of each event type.
	/// </summary>
	public interface IEventsService : IEventAggregator
	{
		/// <summary>
		/// Names the module that handles an event type.
		/// </summary>
		void MapModule<TEvent, TModule>();
	}
}
