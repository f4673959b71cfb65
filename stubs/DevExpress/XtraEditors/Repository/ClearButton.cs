// Stand-in for DevExpress.XtraEditors.Repository.ClearButton (DevExpress WinForms is not served): a search control's
// button that empties its text.
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
	public class ClearButton : EditorButton
	{
		public ClearButton()
			: base(ButtonPredefines.Clear)
		{
		}
	}
}
