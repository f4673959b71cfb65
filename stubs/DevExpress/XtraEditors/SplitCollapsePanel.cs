// Stand-in for DevExpress.XtraEditors.SplitCollapsePanel (DevExpress WinForms is not served).
namespace DevExpress.XtraEditors
{
	public enum SplitCollapsePanel
	{
		None,
		Panel1,
		Panel2
	}
}
