using System.Windows.Forms;

namespace Devart.Shell.Wizards
{
	/// <summary>
	/// The page a wizard shows while its work runs: a progress bar, run as the wizard's "ProgressType" property says
	/// (Plain by default), and the step being done.
	/// </summary>
	public class ProgressPage : WizardPage
	{
		private readonly ProgressBar progressBar = new ProgressBar { Dock = DockStyle.Top, Name = "progressBar" };
		private readonly Label lbStep = new Label { Dock = DockStyle.Top, Height = 40, Name = "lbStep" };

		public ProgressPage(IWizard wizard)
			: base(wizard)
		{
			Controls.Add(lbStep);
			Controls.Add(progressBar);
		}

		public ProgressBar ProgressBar
		{
			get { return progressBar; }
		}

		protected override void LoadStateInternal(bool firstTime)
		{
			object progressType = Wizard != null && Wizard.IsPropertySupported("ProgressType") ? Wizard.GetProperty("ProgressType") : null;
			progressBar.Style = progressType is ProgressType type && type == ProgressType.Marquee ? ProgressBarStyle.Marquee : ProgressBarStyle.Continuous;
			progressBar.Value = 0;
			lbStep.Text = string.Empty;
		}

		/// <summary>
		/// Shows how far the work is (0 to 100) and the step it is at.
		/// </summary>
		public void ReportProgress(int percent, string step)
		{
			progressBar.Value = System.Math.Max(progressBar.Minimum, System.Math.Min(progressBar.Maximum, percent));
			lbStep.Text = step ?? string.Empty;
		}
	}
}
