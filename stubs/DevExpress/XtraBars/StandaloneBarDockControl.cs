// Stand-in for DevExpress.XtraBars.StandaloneBarDockControl (DevExpress WinForms is not served): a control placed anywhere on
// a form that shows the bars docked in it.
namespace DevExpress.XtraBars
{
	public class StandaloneBarDockControl : BarDockControl
	{
		public bool AutoSizeInLayoutControl { get; set; }
	}
}
