// Stand-in for DevExpress.XtraEditors.PopupContainerControl (DevExpress WinForms is not served): the panel a
// PopupContainerEdit drops down.
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
	public class PopupContainerControl : Panel
	{
	}
}
