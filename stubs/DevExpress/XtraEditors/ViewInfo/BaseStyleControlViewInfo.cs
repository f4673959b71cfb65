// Stand-in for DevExpress.XtraEditors.ViewInfo.BaseStyleControlViewInfo (DevExpress WinForms is not served): the layout
// of a control.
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
