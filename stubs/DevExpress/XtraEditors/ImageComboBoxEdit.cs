// Stand-in for DevExpress.XtraEditors.ImageComboBoxEdit (DevExpress WinForms is not served): a drop-down list whose
// items are the values of its Properties.Items.
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
	public class ImageComboBoxEdit : ComboBoxEdit
	{
		private RepositoryItemImageComboBox properties;

		public new RepositoryItemImageComboBox Properties => properties ?? (properties = CreateProperties());

		/// <summary>The settings object of the box; a derived box gives its own kind.</summary>
		protected virtual RepositoryItemImageComboBox CreateProperties() => new RepositoryItemImageComboBox();

		protected override RepositoryItem PropertiesCore => Properties;

		protected override System.Collections.IList ListItems => System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(Properties.Items, item => item.Value));

		/// <summary>The list shows the values of Properties.Items again.</summary>
		public void RefreshItems()
		{
			ComboBox.Items.Clear();
			foreach (ImageComboBoxItem item in Properties.Items)
				ComboBox.Items.Add(item.Value);
		}
	}
}
