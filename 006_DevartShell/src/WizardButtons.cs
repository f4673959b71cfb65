namespace Devart.Shell
{
	/// <summary>
	/// The buttons of a wizard's window: the navigation buttons, the finish (execute) button and its group, and the
	/// optional buttons a wizard names itself (Option1, Option2, a user button).
	/// </summary>
	public enum WizardButtons
	{
		Back,
		Next,
		Finish,
		FinishButton = Finish,
		FinishGroup,
		Cancel,
		Option1,
		Option2,
		UserButton,
		ShiftTabButton
	}
}
