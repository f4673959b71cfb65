namespace Devart.Shell
{
	/// <summary>
	/// The buttons of a wizard's window: the navigation buttons, the finish (execute) button and its group, and the
	/// optional buttons a wizard names itself (Option1, Option2, a user button). A set of them combines their flags.
	/// </summary>
	[System.Flags]
	public enum WizardButtons
	{
		None = 0,
		Back = 1,
		Next = 2,
		Finish = 4,
		FinishButton = Finish,
		Cancel = 8,
		Option1 = 16,
		Option2 = 32,
		UserButton = 64,
		ShiftTabButton = 128,

		/// <summary>
		/// The buttons that act on the wizard's settings as a whole: finish and saving them as a command line.
		/// </summary>
		FinishGroup = Finish | Option1
	}
}
