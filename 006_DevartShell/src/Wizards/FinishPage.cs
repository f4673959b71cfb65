using System.Windows.Forms;

namespace Devart.Shell.Wizards
{
	/// <summary>
	/// The page a wizard shows when its work is over: the summary of its result, and its description (what to do about
	/// an error) when the work failed.
	/// </summary>
	public class FinishPage : WizardPage
	{
		private readonly Label lbSummary = new Label { Dock = DockStyle.Top, Height = 40, Name = "lbSummary" };
		private readonly Label lbDescription = new Label { Dock = DockStyle.Fill, Name = "lbResultDescription" };

		public FinishPage(IWizard wizard)
			: base(wizard)
		{
			Controls.Add(lbDescription);
			Controls.Add(lbSummary);
		}

		public string Summary
		{
			get { return lbSummary.Text; }
		}

		public string ResultDescription
		{
			get { return lbDescription.Text; }
		}

		protected override void LoadStateInternal(bool firstTime)
		{
			WizardResult result = (Wizard as Wizard)?.Result;
			lbSummary.Text = result?.Summary ?? string.Empty;
			lbDescription.Text = result != null && (result.State & WizardResultState.Error) != 0 ? result.Description : string.Empty;
		}
	}
}
