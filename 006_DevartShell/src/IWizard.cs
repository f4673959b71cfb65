namespace Devart.Shell
{
	/// <summary>
	/// A wizard: its settings are set by name before Execute shows it; Execute returns when the user finishes or cancels it.
	/// </summary>
	public interface IWizard : IPropertyProvider
	{
		WizardResult Execute();
	}
}
