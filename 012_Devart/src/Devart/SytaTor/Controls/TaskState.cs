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
		Pending = Active,
		Processing = Active,
		InProgress = Active,
		Run = Active,
		Completed = Done,
		Success = Done,
		Ready = Done
	}
}
