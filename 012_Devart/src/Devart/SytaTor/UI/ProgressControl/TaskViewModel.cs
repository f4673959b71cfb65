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

		public Controls.TaskState Status { get; set; }

		public int Minimum { get; set; }

		public int Maximum { get; set; } = 100;

		public int Position { get; set; }

		/// <summary>
		/// What the step is doing now, or why it failed.
		/// </summary>
		public string ProgressDescription { get; set; }

		/// <summary>
		/// The picture of the step's state.
		/// </summary>
		public System.Drawing.Image Image { get; set; }

		/// <summary>
		/// Whether the step can be skipped (its Skip button shows).
		/// </summary>
		public bool AllowSkip { get; set; }

		/// <summary>
		/// Whether the step can be skipped now (its Skip button is enabled).
		/// </summary>
		public bool CanSkip { get; set; }
	}
}
