// Stand-in for DevExpress.Utils.Drawing.CheckObjectInfoArgs (DevExpress WinForms is not served): the check box an editor
// draws, with its state.
using System.Windows.Forms;

namespace DevExpress.Utils.Drawing
{
	public class CheckObjectInfoArgs : ObjectInfoArgs
	{
		public CheckState CheckState { get; set; }
	}
}
