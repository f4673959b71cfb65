// Stand-in for DevExpress.XtraBars.ToolbarForm.ToolbarFormManager (DevExpress WinForms is not served): the bar
// manager of a form with a toolbar in its title.
using System.ComponentModel;

namespace DevExpress.XtraBars.ToolbarForm
{
	public class ToolbarFormManager : BarManager
	{
		public ToolbarFormManager()
		{
		}

		public ToolbarFormManager(IContainer container) : base(container)
		{
		}
	}
}
