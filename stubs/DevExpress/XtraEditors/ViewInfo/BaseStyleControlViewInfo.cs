// Stand-in for DevExpress.XtraEditors.ViewInfo.BaseStyleControlViewInfo (DevExpress WinForms is not served): how a control
// is laid out and drawn.
using System.Windows.Forms;

namespace DevExpress.XtraEditors.ViewInfo
{
	public class BaseStyleControlViewInfo
	{
		public BaseStyleControlViewInfo (Control owner)
		{
			OwnerControl = owner;
		}

		public Control OwnerControl { get; }
	}
}
