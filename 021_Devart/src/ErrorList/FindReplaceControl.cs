using System.Windows.Forms;
using Devart.Shell.Controls;

namespace ErrorList
{
	/// <summary>
	/// The Find and Replace tool window: the text to find and the text to replace it with.
	/// </summary>
	internal class FindReplaceControl : ToolWindowControl
	{
		public FindReplaceControl()
		{
			TableLayoutPanel layout = new TableLayoutPanel { Dock = DockStyle.Top, ColumnCount = 1, AutoSize = true };
			layout.Controls.Add(new Label { Text = "Find what:", AutoSize = true });
			layout.Controls.Add(FindWhat);
			layout.Controls.Add(new Label { Text = "Replace with:", AutoSize = true });
			layout.Controls.Add(ReplaceWith);
			Controls.Add(layout);
		}

		public ComboBox FindWhat { get; } = new ComboBox { Dock = DockStyle.Fill };

		public ComboBox ReplaceWith { get; } = new ComboBox { Dock = DockStyle.Fill };
	}
}
