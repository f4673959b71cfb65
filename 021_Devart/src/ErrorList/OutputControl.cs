using System.Windows.Forms;
using Devart.Shell;
using Devart.Shell.Controls;
using Devart.SytaTor.Shell.Output;

namespace ErrorList
{
	/// <summary>
	/// The Output tool window: the read-only text written to the output.
	/// </summary>
	internal class OutputControl : ToolWindowControl
	{
		private readonly TextBox textBox = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false };
		private readonly OutputService output = ServiceManager.Output as OutputService;

		public OutputControl()
		{
			HelpKeyword = "Output";
			Controls.Add(textBox);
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
