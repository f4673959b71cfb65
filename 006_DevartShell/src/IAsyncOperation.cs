namespace Devart.Shell
{
	/// <summary>
	/// A long operation that runs apart from its caller and can be asked to stop.
	/// </summary>
	public interface IAsyncOperation
	{
		bool CancelRequested { get; }

		bool IsDone { get; }

		bool HasCompleted { get; }

		string StatusText { get; set; }

		void Cancel();
	}
}
