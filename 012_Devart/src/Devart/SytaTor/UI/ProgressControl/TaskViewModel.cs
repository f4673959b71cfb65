namespace Devart.SytaTor.UI.ProgressControl
{
	/// <summary>
	/// One step of a progress panel.
	/// </summary>
	public class TaskViewModel
	{
		public string Description { get; set; }

		public bool IsCompleted { get; set; }

		public bool IsCurrent { get; set; }
	}
}
