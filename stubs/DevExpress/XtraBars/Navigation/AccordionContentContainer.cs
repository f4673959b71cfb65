// Stand-in for DevExpress.XtraBars.Navigation.AccordionContentContainer (DevExpress WinForms is not served): the
// panel an item shows when expanded.
using DevExpress.XtraEditors;

namespace DevExpress.XtraBars.Navigation
{
	public class AccordionContentContainer : XtraUserControl
	{
	}
}
