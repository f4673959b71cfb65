namespace Devart.SytaTor.Controls
{
	/// <summary>
	/// Where one step of a progress panel stands.
	/// </summary>
	public enum TaskState
	{
		Waiting,
		Active,
		Done,
		Error,
		Hidden,
		Started = Active,
		Finished = Done,
		Failed = Error,
		Faulted = Error,
		Pending = Active,
		Processing = Active,
		InProgress = Active,
		Success = Done,
		Ready = Done,
		Run = Active,
		Completed = Done,
		// A source-control operation's own step as its listener reads it: under way, ended, or stopped by the user
		// (reported failed with the cancellation).
		ExecutingTaskPending = Active,
		FinishedTaskPending = Done,
		Cancelled = Error
	}
}
