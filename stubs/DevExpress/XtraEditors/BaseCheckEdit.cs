// Stand-in for DevExpress.XtraEditors.BaseCheckEdit (DevExpress WinForms is not served): a CheckBox; EditValue is
// whether it is checked.
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
	public class BaseCheckEdit : BaseEdit
	{
		private readonly RepositoryItemCheckEdit properties = new RepositoryItemCheckEdit();

		public BaseCheckEdit()
		{
			CheckBox.CheckedChanged += (sender, e) => base.EditValue = CheckBox.Checked;
			properties.CheckBox = CheckBox;
		}

		public new RepositoryItemCheckEdit Properties => properties;

		public CheckState CheckState
		{
			get { return CheckBox.CheckState; }
			set { CheckBox.CheckState = value; }
		}

		public CheckBox CheckBox => (CheckBox)InnerControl;

		protected override Control CreateInnerControl() => new CheckBox();

		protected override RepositoryItem PropertiesCore => properties;

		public bool Checked
		{
			get { return CheckBox.Checked; }
			set { CheckBox.Checked = value; }
		}

		public override object EditValue
		{
			get { return CheckBox.Checked; }
			set { CheckBox.Checked = value is bool b && b; }
		}

		public override string Text
		{
			get { return CheckBox.Text; }
			set { CheckBox.Text = value; }
		}
	}
}
