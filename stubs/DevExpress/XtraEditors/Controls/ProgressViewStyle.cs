// Stand-in for DevExpress.XtraEditors.Controls.ProgressViewStyle (DevExpress WinForms is not served): a progress bar
// drawn solid or in blocks.
namespace DevExpress.XtraEditors.Controls
{
	public enum ProgressViewStyle
	{
		Solid,
		Broken
	}
}
