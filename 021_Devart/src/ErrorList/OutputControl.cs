using System.Windows.Forms;
using Devart.Shell.Controls;

namespace ErrorList
{
	/// <summary>
	/// The Output tool window: the read-only text written to the output.
	/// </summary>
	internal class OutputControl : ToolWindowControl
	{
		private readonly TextBox textBox = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false };

		public OutputControl()
		{
			HelpKeyword = "Output";
			Controls.Add(textBox);
		}
	}
}
