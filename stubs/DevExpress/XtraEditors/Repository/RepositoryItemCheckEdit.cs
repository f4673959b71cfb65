// Stand-in for DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit and CheckStyles (DevExpress WinForms is not
// served): the settings of a check editor; a radio style's group index names the editors that exclude each other.
namespace DevExpress.XtraEditors.Repository
{
	public class RepositoryItemCheckEdit : BaseRepositoryItemCheckEdit
	{
		public bool AutoHeight { get; set; } = true;

		/// <summary>The check state of the editor changed (before the value is posted).</summary>
		public event System.EventHandler CheckedChanged;

		/// <summary>Radio makes the box a radio button of the group RadioGroupIndex names.</summary>
		public DevExpress.XtraEditors.Controls.CheckStyles CheckStyle { get; set; }

		public int RadioGroupIndex { get; set; } = -1;
	}
}
