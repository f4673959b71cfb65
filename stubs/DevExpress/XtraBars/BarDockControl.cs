// Stand-in for DevExpress.XtraBars.BarDockControl (DevExpress WinForms is not served): the strip of a form bars dock in.
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
	public class BarDockControl : Control
	{
		public BarManager Manager { get; set; }
	}
}
