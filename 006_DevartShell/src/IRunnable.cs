namespace Devart.Shell
{
	/// <summary>
	/// A service that runs on its own (the automated test runner), and whether it is running.
	/// </summary>
	public interface IRunnable
	{
		bool IsRunning { get; }
	}
}
