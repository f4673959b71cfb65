// Stand-in for DevExpress.Utils.DXMouseEventArgs (DevExpress WinForms is not served): the mouse arguments a view's
// events pass, which a handler may mark handled.
using System.Windows.Forms;

namespace DevExpress.Utils
{
	public class DXMouseEventArgs : MouseEventArgs
	{
		public DXMouseEventArgs(MouseButtons buttons, int clicks, int x, int y, int delta)
			: base(buttons, clicks, x, y, delta)
		{
		}

		public DXMouseEventArgs(MouseEventArgs e)
			: this(e.Button, e.Clicks, e.X, e.Y, e.Delta)
		{
		}

		public bool Handled { get; set; }
	}
}
