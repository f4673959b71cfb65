// Stand-in for DevExpress.XtraEditors.XtraUserControl (DevExpress WinForms is not served): a UserControl.
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
	public class XtraUserControl : UserControl
	{
	}
}
