namespace Devart.Shell
{
	/// <summary>
	/// The shell's event aggregator, as the documenter names it: one instance of each event type.
	/// </summary>
	public interface IEventAggregator
	{
		TEvent GetEvent<TEvent>() where TEvent : new();
	}
}
