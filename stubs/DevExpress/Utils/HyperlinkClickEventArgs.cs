// Stand-in for DevExpress.Utils.HyperlinkClickEventArgs and its handler (DevExpress WinForms is not served):
// a click on a link in a label's text.
using System;

namespace DevExpress.Utils
{
	public delegate void HyperlinkClickEventHandler(object sender, HyperlinkClickEventArgs e);

	public class HyperlinkClickEventArgs : EventArgs
	{
		public string Link { get; set; }
		public string Text { get; set; }
		public System.Windows.Forms.MouseEventArgs MouseArgs { get; set; } = new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.Left, 1, 0, 0, 0);
	}
}
