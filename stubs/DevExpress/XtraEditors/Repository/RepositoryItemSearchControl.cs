// Stand-in for DevExpress.XtraEditors.Repository.RepositoryItemSearchControl (DevExpress WinForms is not served): the
// settings of a search control, with the control whose rows it finds.
namespace DevExpress.XtraEditors.Repository
{
	public class RepositoryItemSearchControl : RepositoryItemButtonEdit
	{
		public object Client { get; set; }
	}
}
