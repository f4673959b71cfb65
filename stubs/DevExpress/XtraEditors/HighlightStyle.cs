// Stand-in for DevExpress.XtraEditors.HighlightStyle (DevExpress WinForms is not served): how a list shows the item
// under the mouse.
namespace DevExpress.XtraEditors
{
	public enum HighlightStyle
	{
		Default,
		Standard,
		Skinned
	}
}
