using System.Windows.Forms;
using Devart.SytaTor.UI.ProgressControl;

namespace Devart.SytaTor.Controls
{
	/// <summary>
	/// Shows a progress panel (the caption and the current step) over a Windows Forms control.
	/// </summary>
	public class WinFormsProgressContainer : IProgressContainer
	{
		private readonly Control control;
		private Label panel;

		public WinFormsProgressContainer(Control control)
		{
			this.control = control;
		}

		public void ShowProgress(ProgressViewModel progress)
		{
			if (control.InvokeRequired)
			{
				control.BeginInvoke((MethodInvoker)(() => ShowProgress(progress)));
				return;
			}
			string step = System.Linq.Enumerable.FirstOrDefault(progress.Tasks, t => t.IsCurrent)?.Description;
			panel = new Label { Name = "progressPanel", Text = progress.Caption + (step == null ? string.Empty : ": " + step), AutoSize = true, BorderStyle = BorderStyle.FixedSingle };
			control.Controls.Add(panel);
			panel.BringToFront();
		}

		public void HideProgress(ProgressViewModel progress)
		{
			if (control.InvokeRequired)
			{
				control.BeginInvoke((MethodInvoker)(() => HideProgress(progress)));
				return;
			}
			panel?.Dispose();
			panel = null;
		}
	}
}
