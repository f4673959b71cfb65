// Stand-in for DevExpress.XtraEditors.DropDownArrowStyle (DevExpress WinForms is not served).
namespace DevExpress.XtraEditors
{
	public enum DropDownArrowStyle
	{
		Default,
		SplitButton,
		Show,
		Hide
	}
}
