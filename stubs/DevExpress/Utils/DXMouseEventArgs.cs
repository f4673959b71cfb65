// Stand-in for DevExpress.Utils.DXMouseEventArgs (DevExpress WinForms is not served): mouse arguments a handler can mark
// handled, so the control does not act on them itself.
using System.Windows.Forms;

namespace DevExpress.Utils
{
	public class DXMouseEventArgs : MouseEventArgs
	{
		public DXMouseEventArgs(MouseButtons button, int clicks, int x, int y, int delta)
			: base(button, clicks, x, y, delta)
		{
		}

		public bool Handled { get; set; }

		/// <summary>The arguments themselves when they are DXMouseEventArgs, a handled-marking copy otherwise.</summary>
		public static DXMouseEventArgs GetMouseArgs(MouseEventArgs e)
		{
			return e as DXMouseEventArgs ?? new DXMouseEventArgs(e.Button, e.Clicks, e.X, e.Y, e.Delta);
		}
	}
}
