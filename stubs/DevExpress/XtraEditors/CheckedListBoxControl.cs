// Stand-in for DevExpress.XtraEditors.CheckedListBoxControl (DevExpress WinForms is not served): a Windows Forms
// CheckedListBox over Items; each item's CheckState follows its box, and ItemCheck is raised once the state changed.
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors
{
	public class CheckedListBoxControl : CheckedListBox, ISupportInitialize
	{
		public CheckedListBoxControl()
		{
			Items = new CheckedListBoxItemCollection(this);
		}

		public new CheckedListBoxItemCollection Items { get; }

		public int CheckedItemsCount => Items.Count(item => item.CheckState == CheckState.Checked);

		public new event Controls.ItemCheckEventHandler ItemCheck;

		public void UnCheckAll()
		{
			for (int i = 0; i < Items.Count; i++)
				SetItemChecked(i, false);
		}

		private SortOrder sortOrder;

		/// <summary>The order of the items by their text; None keeps the order they were added in.</summary>
		public SortOrder SortOrder
		{
			get { return sortOrder; }
			set
			{
				sortOrder = value;
				if (value == SortOrder.None)
					return;
				System.Collections.Generic.List<(CheckedListBoxItem Item, bool Checked)> items = Items.Select((item, i) => (item, GetItemChecked(i))).ToList();
				items.Sort((a, b) => string.Compare(a.Item.ToString(), b.Item.ToString(), System.StringComparison.CurrentCulture) * (value == SortOrder.Ascending ? 1 : -1));
				Items.Clear();
				foreach ((CheckedListBoxItem item, bool isChecked) in items)
					Items.Add(item, isChecked);
			}
		}

		internal void ShowItem(int index, CheckedListBoxItem item)
		{
			base.Items.Insert(index, item);
			SetItemCheckState(index, item.CheckState);
		}

		internal void HideItem(int index)
		{
			if (index < 0)
				base.Items.Clear();
			else
				base.Items.RemoveAt(index);
		}

		protected override void OnItemCheck(System.Windows.Forms.ItemCheckEventArgs ice)
		{
			base.OnItemCheck(ice);
			Items[ice.Index].CheckState = ice.NewValue;
			ItemCheck?.Invoke(this, new Controls.ItemCheckEventArgs(ice.Index, ice.NewValue));
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}
	}
}
