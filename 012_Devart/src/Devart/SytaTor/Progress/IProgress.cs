using System.Threading;

namespace Devart.SytaTor.Progress
{
	/// <summary>
	/// The progress of work done in steps: MoveToNextTask starts the next step; the token tells when the work is cancelled.
	/// </summary>
	public interface IProgress
	{
		CancellationToken CancellationToken { get; }

		void MoveToNextTask();
	}
}
