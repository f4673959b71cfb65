// Stand-in for DevExpress.XtraBars.Navigation.AccordionSearchControl (DevExpress WinForms is not served): the filter
// box above an accordion; the text typed hides the elements whose text does not hold it (a group stays while one of
// its items does).
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace DevExpress.XtraBars.Navigation
{
	public class AccordionSearchControl : TextEdit
	{
		public AccordionSearchControl (AccordionControl control)
		{
			AccordionControl = control;
			Dock = DockStyle.Top;
			TextChanged += (sender, e) => control.ApplyFilter(Text);
		}

		public AccordionControl AccordionControl { get; }

		protected virtual Padding GetPadding ()
		{
			return Padding.Empty;
		}
	}
}
