// Stand-in for DevExpress.XtraEditors.Controls.PaintStyles (DevExpress WinForms is not served).
namespace DevExpress.XtraEditors.Controls
{
	public enum PaintStyles
	{
		Default,
		Light
	}
}
