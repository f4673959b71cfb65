// Stand-in for DevExpress.XtraEditors.SplitFixedPanel (DevExpress WinForms is not served): the values of Windows Forms'
// FixedPanel.
namespace DevExpress.XtraEditors
{
	public enum SplitFixedPanel
	{
		None,
		Panel1,
		Panel2
	}
}
