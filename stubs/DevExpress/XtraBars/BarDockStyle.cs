// Stand-in for DevExpress.XtraBars.BarDockStyle (DevExpress WinForms is not served).
namespace DevExpress.XtraBars
{
	public enum BarDockStyle
	{
		None,
		Left,
		Top,
		Right,
		Bottom,
		Standalone
	}
}
