// Stand-in for DevExpress.XtraEditors.Repository.SearchButton (DevExpress WinForms is not served): a search control's
// button that shows it finds.
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
	public class SearchButton : EditorButton
	{
		public SearchButton()
			: base(ButtonPredefines.Search)
		{
		}
	}
}
