// Stand-in for DevExpress.XtraEditors.Controls.TextEditStyles (DevExpress WinForms is not served): whether an editor's
// text can be typed.
namespace DevExpress.XtraEditors.Controls
{
	public enum TextEditStyles
	{
		Standard,
		HideTextEditor,
		DisableTextEditor
	}
}
