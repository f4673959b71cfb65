// Stand-in for DevExpress.XtraEditors.ComboBoxEdit (DevExpress WinForms is not served): a drop-down list (ComboBox);
// EditValue is the item chosen.
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
	public class ComboBoxEdit : BaseEdit
	{
		private readonly RepositoryItem properties = new RepositoryItem();
		private bool selecting;

		public ComboBoxEdit()
		{
			ComboBox.SelectedIndexChanged += (sender, e) =>
			{
				if (!selecting)
					base.EditValue = ComboBox.SelectedItem;
			};
		}

		public ComboBox ComboBox => (ComboBox)InnerControl;

		protected override Control CreateInnerControl() => new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };

		protected override RepositoryItem PropertiesCore => properties;

		public object SelectedItem
		{
			get { return ComboBox.SelectedItem; }
			set { EditValue = value; }
		}

		public override object EditValue
		{
			get { return base.EditValue; }
			set
			{
				selecting = true;
				try
				{
					ComboBox.SelectedItem = value != null && ComboBox.Items.Contains(value) ? value : null;
				}
				finally
				{
					selecting = false;
				}
				base.EditValue = value;
			}
		}
	}
}
