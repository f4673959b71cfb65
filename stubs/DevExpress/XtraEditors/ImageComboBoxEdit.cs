// Stand-in for DevExpress.XtraEditors.ImageComboBoxEdit (DevExpress WinForms is not served): a drop-down list whose
// items are the values of its Properties.Items, each shown by its item's description.
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
	public class ImageComboBoxEdit : ComboBoxEdit
	{
		private RepositoryItemImageComboBox properties;

		/// <summary>The list shows each value by its item's description.</summary>
		public ImageComboBoxEdit()
		{
			ComboBox.FormattingEnabled = true;
			ComboBox.Format += (sender, e) =>
			{
				ImageComboBoxItem item = System.Linq.Enumerable.FirstOrDefault(Properties.Items, i => Equals(i.Value, e.ListItem));
				if (item != null)
					e.Value = Properties.AllowHtmlDraw == DevExpress.Utils.DefaultBoolean.True ? DevExpress.XtraGrid.GridControl.HtmlText(item.Description) : item.Description;
			};
		}

		public new RepositoryItemImageComboBox Properties => properties ?? (properties = CreateProperties());

		/// <summary>The settings object of the box; a derived box gives its own kind.</summary>
		protected virtual RepositoryItemImageComboBox CreateProperties() => new RepositoryItemImageComboBox();

		protected override RepositoryItem PropertiesCore => Properties;

		protected override System.Collections.IList ListItems => System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(Properties.Items, item => item.Value));

		/// <summary>The item chosen (its value is the editor's value).</summary>
		public override object SelectedItem
		{
			get { return SelectedIndex >= 0 && SelectedIndex < Properties.Items.Count ? Properties.Items[SelectedIndex] : null; }
			set { EditValue = value is ImageComboBoxItem item ? item.Value : value; }
		}

		/// <summary>The value of the item chosen.</summary>
		public object Value
		{
			get { return EditValue; }
		}

		/// <summary>The list shows the values of Properties.Items again.</summary>
		public void RefreshItems()
		{
			ComboBox.Items.Clear();
			FillItems();
		}
	}
}
