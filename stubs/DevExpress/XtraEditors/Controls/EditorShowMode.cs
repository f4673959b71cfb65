// Stand-in for DevExpress.XtraEditors.Controls.EditorShowMode (DevExpress WinForms is not served): when a cell's editor opens.
namespace DevExpress.XtraEditors.Controls
{
	public enum EditorShowMode
	{
		Default,
		MouseDown,
		MouseUp,
		Click,
		MouseDownFocused
	}
}
