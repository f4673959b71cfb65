// Stand-in for DevExpress.XtraEditors.Controls.ImageComboBoxItem and ImageComboBoxItemCollection (DevExpress WinForms
// is not served): an item of an image combo box, its text, value and image.
using System.Collections.ObjectModel;

namespace DevExpress.XtraEditors.Controls
{
	public class ImageComboBoxItem
	{
		public ImageComboBoxItem(string description, object value) : this(description, value, -1)
		{
		}

		public ImageComboBoxItem(string description, object value, int imageIndex)
		{
			Description = description;
			Value = value;
			ImageIndex = imageIndex;
		}

		/// <summary>An item whose text is its value's.</summary>
		public ImageComboBoxItem(object value, int imageIndex)
			: this(System.Convert.ToString(value), value, imageIndex)
		{
		}

		public string Description { get; set; }

		public object Value { get; set; }

		public int ImageIndex { get; set; }

		public override string ToString() => Description;

		public ImageComboBoxItem() : this(null, null, -1)
		{
		}

		/// <summary>An item whose value is its description.</summary>
		public ImageComboBoxItem(string description, int imageIndex) : this(description, description, imageIndex)
		{
		}
	}

	public class ImageComboBoxItemCollection : Collection<ImageComboBoxItem>
	{
		public void AddRange(ImageComboBoxItem[] items)
		{
			foreach (ImageComboBoxItem item in items)
				Add(item);
		}

		public void Add(string description, object value, int imageIndex)
		{
			Add(new ImageComboBoxItem(description, value, imageIndex));
		}

		/// <summary>The item of the value; null where none has it.</summary>
		public ImageComboBoxItem GetItem(object value)
		{
			foreach (ImageComboBoxItem item in this)
			{
				if (Equals(item.Value, value))
					return item;
			}
			return null;
		}
	}
}
