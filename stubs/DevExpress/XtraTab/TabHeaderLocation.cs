// Stands in for DevExpress.XtraTab.TabHeaderLocation (DevExpress WinForms tab control), the values the studio's tab options store.
namespace DevExpress.XtraTab
{
	public enum TabHeaderLocation
	{
		Top,
		Bottom,
		Left,
		Right
	}
}
