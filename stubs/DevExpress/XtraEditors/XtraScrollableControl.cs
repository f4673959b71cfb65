// Stand-in for DevExpress.XtraEditors.XtraScrollableControl (DevExpress WinForms is not served): a panel that scrolls its
// controls.
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
	public class XtraScrollableControl : ScrollableControl
	{
		public XtraScrollableControl()
		{
			AutoScroll = true;
		}

		public bool AlwaysScrollActiveControlIntoView { get; set; } = true;
	}
}
