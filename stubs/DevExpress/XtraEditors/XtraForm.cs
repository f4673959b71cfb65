// Stand-in for DevExpress.XtraEditors.XtraForm (DevExpress WinForms is not served): a plain form, which opens inside the
// screen's working area (centred on its owner or not) as a form does on Windows; Mono's may open above the screen.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
	public class XtraForm : Form
	{
		protected override void OnShown (EventArgs e)
		{
			base.OnShown(e);
			Rectangle area = Screen.FromControl(this).WorkingArea;
			Location = new Point(Math.Max(area.X, Math.Min(Left, area.Right - Width)), Math.Max(area.Y, Math.Min(Top, area.Bottom - Height)));
		}
	}
}
