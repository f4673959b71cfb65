// Stand-in for DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit (DevExpress WinForms is not served): the
// settings of a picture cell editor; NullText is shown where the cell has no picture.
namespace DevExpress.XtraEditors.Repository
{
	public class RepositoryItemPictureEdit : RepositoryItem
	{
		public string NullText { get; set; }
	}
}
