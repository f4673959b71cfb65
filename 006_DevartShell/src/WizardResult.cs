namespace Devart.Shell
{
	/// <summary>
	/// How a wizard ended: its state, and the summary and description its result page shows.
	/// </summary>
	public class WizardResult
	{
		public WizardResultState State { get; set; } = WizardResultState.Cancel;

		public string Summary { get; set; } = string.Empty;

		public string Description { get; set; } = string.Empty;
	}
}
