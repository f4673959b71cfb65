using Devart.Shell.Wizards;

namespace Devart.SytaTor.Wizards
{
	/// <summary>
	/// The window of the product's wizards.
	/// </summary>
	public class SytaTorWizardForm : WizardForm
	{
	}
}
