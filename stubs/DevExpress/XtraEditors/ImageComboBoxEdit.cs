// Stand-in for DevExpress.XtraEditors.ImageComboBoxEdit (DevExpress WinForms is not served): a drop-down list whose
// items are the values of its Properties.Items.
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
	public class ImageComboBoxEdit : ComboBoxEdit
	{
		public new RepositoryItemImageComboBox Properties { get; } = new RepositoryItemImageComboBox();

		protected override RepositoryItem PropertiesCore => Properties;

		/// <summary>The list shows the values of Properties.Items again.</summary>
		public void RefreshItems()
		{
			ComboBox.Items.Clear();
			foreach (ImageComboBoxItem item in Properties.Items)
				ComboBox.Items.Add(item.Value);
		}
	}
}
