// Stand-in for DevExpress.XtraEditors.MemoEdit (DevExpress WinForms is not served): a multi-line TextBox.
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
	public class MemoEdit : TextEdit
	{
		public MemoEdit()
		{
			TextBox.Multiline = true;
			TextBox.AcceptsReturn = true;
		}

		public new RepositoryItemMemoEdit Properties => (RepositoryItemMemoEdit)base.Properties;

		protected override RepositoryItemTextEdit CreateProperties() => new RepositoryItemMemoEdit();

		public override void EndInit()
		{
			base.EndInit();
			TextBox.ScrollBars = Properties.ScrollBars;
			TextBox.WordWrap = Properties.WordWrap;
		}
	}
}
