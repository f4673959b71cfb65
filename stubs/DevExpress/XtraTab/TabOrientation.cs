// Stands in for DevExpress.XtraTab.TabOrientation (DevExpress WinForms tab control), the values the studio's tab options store.
namespace DevExpress.XtraTab
{
	public enum TabOrientation
	{
		Default,
		Horizontal,
		Vertical
	}
}
