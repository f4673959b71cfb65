// Stand-in for DevExpress.XtraEditors.XtraForm (DevExpress WinForms is not served): a plain form.
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
	public class XtraForm : Form
	{
	}
}
