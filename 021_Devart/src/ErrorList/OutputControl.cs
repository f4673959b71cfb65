using System.Windows.Forms;
using Devart.Shell;
using Devart.Shell.Controls;
using Devart.Shell.Core.Interfaces.Services.Command;
using Devart.SytaTor.Shell.Output;

namespace ErrorList
{
	/// <summary>
	/// The Output tool window: the read-only text written to the output, which Edit > Copy and Select All work on.
	/// </summary>
	internal class OutputControl : ToolWindowControl
	{
		private readonly TextBox textBox = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false };
		private readonly OutputService output = ServiceManager.Output as OutputService;

		public OutputControl()
		{
			HelpKeyword = "Output";
			Controls.Add(textBox);
			RegisterCommandHandlers("Copy", "Standard", (ICommand command, ref CommandStatus status, object parameter) => textBox.Copy(), (ICommand command, ref CommandStatus status, object parameter) => command.Enabled = textBox.SelectionLength > 0);
			// Select rather than SelectAll: under Mono SelectAll selects nothing in a text ending in a line break.
			RegisterCommandHandlers("SelectAll", "Standard", (ICommand command, ref CommandStatus status, object parameter) => textBox.Select(0, textBox.TextLength), (ICommand command, ref CommandStatus status, object parameter) => command.Enabled = true);
			if (output != null)
			{
				textBox.Text = output.Text;
				output.Output += OnOutput;
			}
		}

		private void OnOutput(object sender, OutputEventArgs e)
		{
			if (InvokeRequired)
				BeginInvoke(new OutputEventHandler(OnOutput), sender, e);
			else
				textBox.AppendText(e.Text + System.Environment.NewLine);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && output != null)
				output.Output -= OnOutput;
			base.Dispose(disposing);
		}
	}
}
