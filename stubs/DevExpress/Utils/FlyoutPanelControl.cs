// Stand-in for DevExpress.Utils.FlyoutPanelControl (DevExpress WinForms is not served): the panel that holds a FlyoutPanel's
// content.
using DevExpress.XtraEditors;

namespace DevExpress.Utils
{
	public class FlyoutPanelControl : PanelControl
	{
		public FlyoutPanel FlyoutPanel { get; set; }
	}
}
