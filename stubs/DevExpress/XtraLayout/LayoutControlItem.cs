// Stand-in for DevExpress.XtraLayout.LayoutControlItem (DevExpress WinForms is not served): the item that holds one
// control of a layout control.
using System.Windows.Forms;

namespace DevExpress.XtraLayout
{
	public class LayoutControlItem : BaseLayoutItem
	{
		public Control Control { get; set; }

		public System.Drawing.Size MaxSize { get; set; }

		public System.Drawing.Size MinSize { get; set; }

		public SizeConstraintsType SizeConstraintsType { get; set; }
	}
}
