// Stand-in for DevExpress.XtraEditors.Controls.ImageComboBoxItem (DevExpress WinForms is not served): an item of an
// image combo box: its text, its value and the index of its image.
namespace DevExpress.XtraEditors.Controls
{
	public class ImageComboBoxItem
	{
		public ImageComboBoxItem(string description, object value, int imageIndex)
		{
			Description = description;
			Value = value;
			ImageIndex = imageIndex;
		}

		public string Description { get; set; }

		public object Value { get; set; }

		public int ImageIndex { get; set; }
	}
}
