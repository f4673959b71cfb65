// Stand-in for DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit (DevExpress WinForms is not served): the
// settings of a text editor with buttons.
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
	public class RepositoryItemButtonEdit : RepositoryItemTextEdit
	{
		public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();

		public TextEditStyles TextEditStyle { get; set; }
	}
}
