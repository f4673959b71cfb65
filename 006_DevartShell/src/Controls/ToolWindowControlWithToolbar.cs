using System.Windows.Forms;
using DevExpress.XtraBars;

namespace Devart.Shell.Controls
{
	/// <summary>
	/// A tool window control with a toolbar on top (ToolBar, its items in BarManager) and the window's content below it
	/// (PanelContent).
	/// </summary>
	public class ToolWindowControlWithToolbar : ToolWindowControl
	{
		public ToolWindowControlWithToolbar ()
		{
			PanelContent = new Panel { Name = "PanelContent", Dock = DockStyle.Fill };
			Controls.Add(PanelContent);
			BarManager = new BarManager { Form = this };
			ToolBar = new Bar(BarManager, "ToolBar");
		}

		public BarManager BarManager { get; }

		public Bar ToolBar { get; }

		public Panel PanelContent { get; }
	}
}
