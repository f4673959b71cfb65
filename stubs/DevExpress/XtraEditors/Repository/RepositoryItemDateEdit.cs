// Stand-in for DevExpress.XtraEditors.Repository.RepositoryItemDateEdit (DevExpress WinForms is not served): whether
// the calendar edits the time, and the time part's settings.
using DevExpress.Utils;

namespace DevExpress.XtraEditors.Repository
{
	public class RepositoryItemDateEdit : RepositoryItemButtonEdit
	{
		public DefaultBoolean CalendarTimeEditing { get; set; } = DefaultBoolean.Default;

		public RepositoryItemTimeEdit CalendarTimeProperties { get; } = new RepositoryItemTimeEdit();
	}
}
