namespace Devart.Shell
{
	/// <summary>
	/// How a wizard ended: cancelled, or run to its last page.
	/// </summary>
	public enum WizardResult
	{
		Cancel = 0,
		Finish = 1
	}
}
