// Stand-in for DevExpress.Utils.DXMouseEventArgs (DevExpress WinForms is not served): the mouse arguments a view's
// events carry, with Handled.
using System.Windows.Forms;

namespace DevExpress.Utils
{
	public class DXMouseEventArgs : MouseEventArgs
	{
		public DXMouseEventArgs(MouseButtons buttons, int clicks, int x, int y, int delta)
			: base(buttons, clicks, x, y, delta)
		{
		}

		public bool Handled { get; set; }

		/// <summary>The arguments as a DXMouseEventArgs: mouse arguments copied, others at the pointer's place.</summary>
		public static DXMouseEventArgs GetMouseArgs(Control control, System.EventArgs e)
		{
			if (e is DXMouseEventArgs args)
				return args;
			if (e is MouseEventArgs mouse)
				return new DXMouseEventArgs(mouse.Button, mouse.Clicks, mouse.X, mouse.Y, mouse.Delta);
			System.Drawing.Point point = control == null ? Control.MousePosition : control.PointToClient(Control.MousePosition);
			return new DXMouseEventArgs(Control.MouseButtons, 2, point.X, point.Y, 0);
		}

		/// <summary>The mouse arguments themselves when they are DXMouseEventArgs, a copy otherwise.</summary>
		public static DXMouseEventArgs GetMouseArgs(MouseEventArgs e)
		{
			return e as DXMouseEventArgs ?? new DXMouseEventArgs(e.Button, e.Clicks, e.X, e.Y, e.Delta);
		}
	}
}
