// Stand-in for DevExpress.XtraGrid.Views.Base.ScrollVisibility (DevExpress WinForms is not served): when a view shows a
// scroll bar.
namespace DevExpress.XtraGrid.Views.Base
{
	public enum ScrollVisibility
	{
		Auto,
		Always,
		Never
	}
}
