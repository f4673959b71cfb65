// Stand-in for DevExpress.XtraTab.IXtraTab and IXtraTabPage (DevExpress WinForms is not served): a tab control and a
// page as their painters see them.
namespace DevExpress.XtraTab
{
	public interface IXtraTab
	{
	}

	public interface IXtraTabPage
	{
		IXtraTab TabControl { get; }
	}
}
