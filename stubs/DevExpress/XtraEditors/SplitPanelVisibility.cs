// Stand-in for DevExpress.XtraEditors.SplitPanelVisibility (DevExpress WinForms is not served).
namespace DevExpress.XtraEditors
{
	public enum SplitPanelVisibility
	{
		Both,
		Panel1,
		Panel2
	}
}
