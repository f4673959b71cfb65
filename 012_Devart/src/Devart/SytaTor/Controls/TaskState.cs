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
		Error
	}
}
