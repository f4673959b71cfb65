// Stand-in for DevExpress.XtraLayout.EmptySpaceItem (DevExpress WinForms is not served): a blank place in a layout
// control.
namespace DevExpress.XtraLayout
{
	public class EmptySpaceItem : BaseLayoutItem
	{
	}
}
