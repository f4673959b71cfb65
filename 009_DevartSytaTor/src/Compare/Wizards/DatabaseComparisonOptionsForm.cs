using System.Drawing;
using System.Windows.Forms;
using Devart.Shell;
using Devart.Shell.Controls;

namespace Devart.SytaTor.Compare.Wizards
{
	/// <summary>
	/// Edits comparison or synchronization options in a dialog: the options grid over the group given (a copy the caller
	/// keeps when the dialog closes with OK), with Restore Defaults.
	/// </summary>
	public class DatabaseComparisonOptionsForm : SizeableDialog
	{
		private readonly OptionsEditControl optionsEditControl = new OptionsEditControl { Dock = DockStyle.Fill, ShowDefaultButtons = true, EnableDefaultButtons = true };

		public DatabaseComparisonOptionsForm(IOptionGroup options, object context)
		{
			Options = options;
			Text = CompareRes.ComparisonCommandLineSettingsEditor_ComparisonOptions;
			ClientSize = new Size(520, 480);
			optionsEditControl.LoadOptionsGroup(options, context, null);
			FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
			Button cancel = new Button { Name = "btCancel", Text = "Cancel", DialogResult = DialogResult.Cancel };
			Button ok = new Button { Name = "btOk", Text = "OK", DialogResult = DialogResult.OK };
			buttons.Controls.AddRange(new Control[] { cancel, ok });
			Controls.Add(optionsEditControl);
			Controls.Add(buttons);
			AcceptButton = ok;
			CancelButton = cancel;
		}

		public IOptionGroup Options { get; }
	}
}
