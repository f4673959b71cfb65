// Stand-in for DevExpress.XtraEditors.LabelLineOrientation (DevExpress WinForms is not served).
namespace DevExpress.XtraEditors
{
	public enum LabelLineOrientation
	{
		Default,
		Horizontal,
		Vertical
	}
}
