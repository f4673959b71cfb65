// Stand-in for DevExpress.Utils.EditorShowMode (DevExpress WinForms is not served): when a cell's editor opens.
namespace DevExpress.Utils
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
