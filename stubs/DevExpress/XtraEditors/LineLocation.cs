// Stand-in for DevExpress.XtraEditors.LineLocation (DevExpress WinForms is not served): where a label draws its line.
namespace DevExpress.XtraEditors
{
	public enum LineLocation
	{
		Default,
		Top,
		Bottom,
		Left,
		Right,
		Center
	}
}
