// Stand-in for DevExpress.XtraEditors.Repository.RepositoryItemTimeEdit (DevExpress WinForms is not served).
namespace DevExpress.XtraEditors.Repository
{
	public class RepositoryItemTimeEdit : RepositoryItemButtonEdit
	{
	}
}
