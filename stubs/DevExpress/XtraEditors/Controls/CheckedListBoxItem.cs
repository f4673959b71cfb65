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
