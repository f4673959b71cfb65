// Stand-in for DevExpress.XtraEditors.Controls.ShowDropDown (DevExpress WinForms is not served): when a popup editor
// drops its list down.
namespace DevExpress.XtraEditors.Controls
{
	public enum ShowDropDown
	{
		Never,
		SingleClick,
		DoubleClick
	}
}
