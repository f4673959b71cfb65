/*
 * Hosts one wizard: a bold caption and a description above a page panel, with a row of buttons at
 * the bottom. Attach must come before the form is shown, because every button click goes to the
 * attached wizard. The wizard then calls ShowPage to swap pages and UpdateButtons to enable or
 * disable the buttons and to pick the Enter button. Closing the form, including with Escape or the
 * title bar, is allowed only when the wizard's RequestClose agrees.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Devart.Shell.Wizards
{
	/// <summary>
	/// The window of a wizard: the current page's caption and description over the page, and the buttons Back, Next, the
	/// work's button (the wizard's action text), Cancel, and the optional buttons the wizard names (Option1, Option2).
	/// </summary>
	public class WizardForm : Form
	{
		/// <summary>
		/// This stays null until Attach, and any button click before then throws.
		/// </summary>
		protected Wizard wizard;

		private readonly Label lbCaption = new Label { Dock = DockStyle.Top, Height = 22, Font = new Font(SystemFonts.DefaultFont, FontStyle.Bold), Name = "lbCaption" };
		private readonly Label lbDescription = new Label { Dock = DockStyle.Top, Height = 34, Name = "lbDescription" };
		private readonly Panel pnPage = new Panel { Dock = DockStyle.Fill, Name = "pnPage" };
		/// <summary>
		/// In a right-to-left row the first control added sits at the right edge, so Cancel is
		/// rightmost and Option1 leftmost.
		/// </summary>
		private readonly FlowLayoutPanel pnButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.RightToLeft, Name = "pnButtons" };
		/// <summary>
		/// Tab indexes run from Option1 at 0 to Cancel at 5, so Tab moves across the row from left
		/// to right.
		/// </summary>
		private readonly Button btnCancel = new Button { Name = "btnCancel", TabIndex = 5, Text = "Cancel" };
		private readonly Button btnFinish = new Button { Name = "btnFinish", TabIndex = 4, AutoSize = true };
		private readonly Button btnNext = new Button { Name = "btnNext", TabIndex = 3, Text = "Next >" };
		private readonly Button btnBack = new Button { Name = "btnBack", TabIndex = 2, Text = "< Back" };
		private readonly Button btnOption1 = new Button { Name = "btnOption1", TabIndex = 0, Visible = false, AutoSize = true };
		private readonly Button btnOption2 = new Button { Name = "btnOption2", TabIndex = 1, Visible = false, AutoSize = true };
		private readonly ToolTip toolTip = new ToolTip();

		public WizardForm()
		{
			StartPosition = FormStartPosition.CenterParent;
			ShowInTaskbar = false;
			MinimizeBox = false;
			MaximizeBox = false;
			ClientSize = new Size(640, 460);
			// Added right to left: Cancel, Finish, Next and Back, then the two option buttons.
			pnButtons.Controls.AddRange(new Control[] { btnCancel, btnFinish, btnNext, btnBack, btnOption2, btnOption1 });
			// Docking lays out later-added controls first, so the Fill panel is added before the
			// others and takes whatever space is left.
			Controls.Add(pnPage);
			Controls.Add(lbDescription);
			// The caption is added after the description, so it docks higher and appears above it.
			Controls.Add(lbCaption);
			Controls.Add(pnButtons);
			CancelButton = btnCancel;
			// Escape clicks Cancel, whose Click asks through the wizard; a DialogResult on it would close the form and ask twice.
			btnCancel.DialogResult = DialogResult.None;
			btnBack.Click += (sender, e) => wizard.Back();
			btnNext.Click += (sender, e) => wizard.Next();
			btnFinish.Click += (sender, e) => wizard.Finish();
			btnCancel.Click += (sender, e) => wizard.Close();
			btnOption1.Click += (sender, e) => wizard.ButtonClick(WizardButtons.Option1);
			btnOption2.Click += (sender, e) => wizard.ButtonClick(WizardButtons.Option2);
		}

		internal void Attach(Wizard owner)
		{
			wizard = owner;
			// With no wizard name, the form uses its class name.
			Name = owner.Name ?? GetType().Name;
			Text = owner.Title;
			btnFinish.Text = owner.ActionText;
			FormBorderStyle = owner.Sizable ? FormBorderStyle.Sizable : FormBorderStyle.FixedDialog;
			// The wizard's correction adds to the current client size, for example (40, -20) turns
			// 640×460 into 680×440.
			ClientSize = new Size(ClientSize.Width + owner.MinimalSizeCorrection.X, ClientSize.Height + owner.MinimalSizeCorrection.Y);
			SetOptionButton(btnOption1, WizardButtons.Option1);
			SetOptionButton(btnOption2, WizardButtons.Option2);
		}

		private void SetOptionButton(Button button, WizardButtons kind)
		{
			string text = wizard.ButtonText(kind);
			// A null text hides the button; any other text shows it.
			button.Visible = text != null;
			button.Text = text;
			string hint = wizard.ButtonHint(kind);
			if (hint != null)
				toolTip.SetToolTip(button, hint);
		}

		public WizardPage Page
		{
			// The first control in the page panel, or null when the panel is empty or holds
			// something other than a WizardPage.
			get { return pnPage.Controls.Count > 0 ? pnPage.Controls[0] as WizardPage : null; }
		}

		internal void ShowPage(WizardPage page)
		{
			// Layout is suspended so the panel is not laid out again between removing the old page
			// and docking the new one.
			pnPage.SuspendLayout();
			// Clear removes the old page without disposing it, so the same page can be shown again
			// after Back.
			pnPage.Controls.Clear();
			page.Dock = DockStyle.Fill;
			pnPage.Controls.Add(page);
			pnPage.ResumeLayout();
			lbCaption.Text = page.Caption;
			lbDescription.Text = page.Description;
		}

		internal void UpdateButtons()
		{
			btnBack.Enabled = wizard.CanGoBack;
			btnNext.Enabled = wizard.CanGoNext;
			btnFinish.Enabled = wizard.CanFinish;
			// On a FinishPage the button reads "Finish"; on any other page it shows the wizard's
			// action text.
			btnFinish.Text = wizard.CurrentPage is FinishPage ? "Finish" : wizard.ActionText;
			btnOption1.Enabled = wizard.IsButtonEnabled(WizardButtons.Option1);
			btnOption2.Enabled = wizard.IsButtonEnabled(WizardButtons.Option2);
			// Enter goes to Next while Next is enabled and to the work's button otherwise.
			AcceptButton = btnNext.Enabled ? btnNext : btnFinish;
			// A button disabled under the keyboard (Next on the last page, Back on the first) hands it to the default one.
			if (ActiveControl is Button focused && !focused.Enabled)
				((Button)AcceptButton).Select();
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			// With no wizard attached the form closes freely; otherwise a refusal from
			// RequestClose keeps it open.
			if (wizard != null && !wizard.RequestClose())
				e.Cancel = true;
			base.OnFormClosing(e);
		}
	}
}
