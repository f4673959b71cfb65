// Stand-in for DevExpress.XtraEditors.Repository.RepositoryItemComboBox (DevExpress WinForms is not served): the items
// a ComboBoxEdit offers.
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
	public class RepositoryItemComboBox : RepositoryItemButtonEdit
	{
		public ComboBoxItemCollection Items { get; } = new ComboBoxItemCollection();

		public DevExpress.Utils.DefaultBoolean ShowToolTipForTrimmedText { get; set; }
	}
}
