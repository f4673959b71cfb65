using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using App.Activation;
using Devart.ComponentModel.Runtime;
using Devart.Shell;
using Devart.SytaTor.Core.Trial;
using Licensing.ActivationResults;

namespace Activation
{
	/// <summary>
	/// The studio's Activate and Deactivate Product commands. Activate shows the activation control in a dialog; a number
	/// asked to be activated is sent through the product activator (the LicenseRequestUri setting is its address), and its
	/// answer is shown: an empty number is the control's error, the activator's result a message. Nothing here changes the
	/// licence session: a licence the activator stores is read by the licence check of the next start.
	/// </summary>
	internal class ActivationCommands : IActivationCommands
	{
		public void Activate (IProductInfo productInfo)
		{
			using (Form dialog = new Form())
			using (ActivationControl control = new ActivationControl { Dock = DockStyle.Fill })
			{
				dialog.Text = Devart.SytaTor.TrialRes.ActivationControl_lbTitle_Text;
				dialog.FormBorderStyle = FormBorderStyle.FixedDialog;
				dialog.MinimizeBox = dialog.MaximizeBox = false;
				dialog.ShowInTaskbar = false;
				dialog.StartPosition = FormStartPosition.CenterParent;
				dialog.Padding = new Padding(12);

				Button activate = new Button { Text = "Activate", AutoSize = true };
				Button cancel = new Button { Text = "Cancel", AutoSize = true, DialogResult = DialogResult.Cancel };
				FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
				buttons.Controls.Add(cancel);
				buttons.Controls.Add(activate);
				dialog.Controls.Add(control);
				dialog.Controls.Add(buttons);
				dialog.ClientSize = new Size(control.Width + 24, control.Height + 24 + buttons.PreferredSize.Height);
				dialog.AcceptButton = activate;
				dialog.CancelButton = cancel;

				EventHandler requested = delegate { ActivateNumber(productInfo, control, dialog); };
				control.AddActivationRequested(requested);
				activate.Click += requested;
				dialog.ShowDialog(ServiceManager.MainWindow);
			}
		}

		/// <summary>
		/// The activator has no deactivation (the licensing service's Deactivate has no client here): there is nothing to run.
		/// </summary>
		public void Deactivate (IProductInfo productInfo)
		{
		}

		private static void ActivateNumber (IProductInfo productInfo, ActivationControl control, Form dialog)
		{
			string number = control.LicenseNumber.Text.Trim();
			if (number.Length == 0)
			{
				control.SetLicenseNumberError("Enter the license number.");
				return;
			}
			IActivationResult result = new ProductActivator().Activate(new LicenseContext2(productInfo), productInfo, number, null, CancellationToken.None, true);
			if (result.Severity != Severity.Success)
			{
				ServiceManager.Messages.ShowError(dialog, result.Description);
				return;
			}
			ServiceManager.Messages.ShowInformation(dialog, result.Description);
			dialog.Close();
		}
	}
}
