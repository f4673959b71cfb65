// Stand-in for DevExpress.XtraBars.PopupControlContainer (DevExpress WinForms is not served): a panel shown as a popup
// at a screen point (through a ToolStripDropDown) and hidden again.
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
	public class PopupControlContainer : Panel
	{
		private ToolStripDropDown dropDown;

		public BarManager Manager { get; set; }

		public void ShowPopup (Point location)
		{
			if (dropDown == null)
			{
				dropDown = new ToolStripDropDown { Padding = Padding.Empty, AutoSize = false };
				dropDown.Items.Add(new ToolStripControlHost(this) { Padding = Padding.Empty, Margin = Padding.Empty, AutoSize = false });
			}
			dropDown.Size = Size;
			dropDown.Items[0].Size = Size;
			dropDown.Show(location);
		}

		public void HidePopup ()
		{
			dropDown?.Close();
		}
	}
}
