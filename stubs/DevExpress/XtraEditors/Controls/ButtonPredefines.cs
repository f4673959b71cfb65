// Stand-in for DevExpress.XtraEditors.Controls.ButtonPredefines (DevExpress WinForms is not served): the kind of an
// editor button.
namespace DevExpress.XtraEditors.Controls
{
	public enum ButtonPredefines
	{
		Glyph,
		Combo,
		SpinUp,
		SpinDown,
		SpinLeft,
		SpinRight,
		Ellipsis,
		Delete,
		OK,
		Close,
		Clear,
		DropDown,
		Search
	}
}
