// Stands in for DevExpress.XtraTab.ClosePageButtonShowMode (DevExpress WinForms tab control), the values the studio's tab options store.
namespace DevExpress.XtraTab
{
	public enum ClosePageButtonShowMode
	{
		Default,
		InActiveTabPageHeader,
		InAllTabPageHeaders,
		InActiveTabPageAndTabControlHeader,
		InAllTabPagesAndTabControlHeader,
		InTabControlHeader,
		InActiveTabPageHeaderAndOnMouseHover
	}
}
