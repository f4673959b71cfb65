// Stand-in for DevExpress.XtraEditors.Container.EditorContainer (DevExpress WinForms is not served): a control whose
// cells are edited by repository items (the grid).
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.Container
{
	public class EditorContainer : DataGridView
	{
		public List<RepositoryItem> RepositoryItems { get; } = new List<RepositoryItem>();

		public DevExpress.LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new DevExpress.LookAndFeel.UserLookAndFeel();
	}
}
