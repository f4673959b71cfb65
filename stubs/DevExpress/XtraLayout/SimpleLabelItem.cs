// Stand-in for DevExpress.XtraLayout.SimpleLabelItem (DevExpress WinForms is not served): a text of its own in a
// layout control.
namespace DevExpress.XtraLayout
{
	public class SimpleLabelItem : BaseLayoutItem
	{
	}
}
