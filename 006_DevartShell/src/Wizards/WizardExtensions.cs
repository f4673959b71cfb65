namespace Devart.Shell.Wizards
{
	public static class WizardExtensions
	{
		/// <summary>
		/// A page turns its wizard's buttons on or off; a wizard that is not one of the shell's has no buttons to turn.
		/// </summary>
		public static void SetButtonsState(this IWizard wizard, WizardButtons buttons, bool state)
		{
			(wizard as Wizard)?.SetButtonsState(buttons, state);
		}
	}
}
