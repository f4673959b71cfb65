// Stand-in for DevExpress.XtraEditors.Filtering.IFilteredComponent (DevExpress WinForms is not served): a control whose
// rows a filter editor builds conditions for; it names the columns the conditions may use.
namespace DevExpress.XtraEditors.Filtering
{
	public interface IFilteredComponent
	{
		FilterColumnCollection CreateFilterColumnCollection();
	}
}
