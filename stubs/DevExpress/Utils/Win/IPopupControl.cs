// Stand-in for DevExpress.Utils.Win.IPopupControl (DevExpress WinForms is not served): an editor with a popup window.
using System.Windows.Forms;

namespace DevExpress.Utils.Win
{
	public interface IPopupControl
	{
		Control PopupWindow { get; }
	}
}
