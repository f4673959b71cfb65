namespace Devart.Shell
{
	/// <summary>
	/// Watches the shell for events to send to the analytics service, from Start to Stop.
	/// </summary>
	public interface IAnalyticsEventSource
	{
		void Start();

		void Stop();
	}
}
