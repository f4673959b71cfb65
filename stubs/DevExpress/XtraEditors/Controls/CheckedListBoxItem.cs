// Stand-in for DevExpress.XtraEditors.Controls.CheckedListBoxItem and CheckedListBoxItemCollection (DevExpress WinForms
// is not served): an item of a checked list, its value, its text and whether it is checked.
using System.Collections.ObjectModel;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Controls
{
	public class CheckedListBoxItem
	{
		public CheckedListBoxItem(object value, string description)
		{
			Value = value;
			Description = description;
		}

		public object Value { get; set; }

		public string Description { get; set; }

		public CheckState CheckState { get; set; }

		public override string ToString() => Description ?? System.Convert.ToString(Value);
	}

	/// <summary>The items of a CheckedListBoxControl: what is added or removed here is shown in its list.</summary>
	public class CheckedListBoxItemCollection : Collection<CheckedListBoxItem>
	{
		private readonly CheckedListBoxControl owner;

		internal CheckedListBoxItemCollection(CheckedListBoxControl owner)
		{
			this.owner = owner;
		}

		/// <summary>Adds a value (an item, or any object the list shows as its text) with its check; returns its index.</summary>
		public int Add(object value, bool isChecked)
		{
			CheckedListBoxItem item = value as CheckedListBoxItem ?? new CheckedListBoxItem(value, null);
			item.CheckState = isChecked ? CheckState.Checked : CheckState.Unchecked;
			// The collection's own Add: an Add of this class would take the item as an object and come back here.
			base.Add(item);
			return Count - 1;
		}

		public int Add(object value)
		{
			return Add(value, (value as CheckedListBoxItem)?.CheckState == CheckState.Checked);
		}

		public void AddRange(System.Collections.Generic.IEnumerable<CheckedListBoxItem> items)
		{
			foreach (CheckedListBoxItem item in items)
				Add(item);
		}

		public void Insert(int index, object value)
		{
			base.Insert(index, value as CheckedListBoxItem ?? new CheckedListBoxItem(value, null));
		}

		/// <summary>The index of the item that is the value or holds it; -1 when none.</summary>
		public int IndexOf(object value)
		{
			for (int i = 0; i < Count; i++)
			{
				if (ReferenceEquals(this[i], value) || Equals(this[i].Value, value))
					return i;
			}
			return -1;
		}

		public void Remove(object value)
		{
			int index = IndexOf(value);
			if (index >= 0)
				RemoveAt(index);
		}

		/// <summary>The values of the items the list shows checked.</summary>
		public System.Collections.Generic.List<object> GetCheckedValues()
		{
			System.Collections.Generic.List<object> values = new System.Collections.Generic.List<object>();
			for (int i = 0; i < Count; i++)
			{
				if (owner.GetItemChecked(i))
					values.Add(this[i].Value ?? this[i]);
			}
			return values;
		}

		protected override void InsertItem(int index, CheckedListBoxItem item)
		{
			base.InsertItem(index, item);
			owner.ShowItem(index, item);
		}

		protected override void RemoveItem(int index)
		{
			base.RemoveItem(index);
			owner.HideItem(index);
		}

		protected override void ClearItems()
		{
			base.ClearItems();
			owner.HideItem(-1);
		}
	}

	public delegate void ItemCheckEventHandler(object sender, ItemCheckEventArgs e);

	public class ItemCheckEventArgs : System.EventArgs
	{
		public ItemCheckEventArgs(int index, CheckState state)
		{
			Index = index;
			State = state;
		}

		public int Index { get; }

		public CheckState State { get; }
	}
}
