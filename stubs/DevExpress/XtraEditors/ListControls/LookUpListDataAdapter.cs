// Stand-ins for DevExpress.XtraEditors.ListControls' lookup data adapter and filter (DevExpress WinForms is not
// served): the rows of a lookup editor's data source whose display text starts with the typed text.
using System;
using System.Collections.Generic;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.ListControls
{
	public interface ILookUpDataFilter
	{
		int RowCount { get; }

		event EventHandler FilteredListChanged;
	}

	public class LookUpListDataAdapter : ILookUpDataFilter
	{
		private readonly RepositoryItemLookUpEdit item;
		private readonly List<object> visibleRows = new List<object>();
		private string filterText = string.Empty;

		public LookUpListDataAdapter(RepositoryItemLookUpEdit item)
		{
			this.item = item;
		}

		public event EventHandler FilteredListChanged;

		public int VisibleCount
		{
			get { return visibleRows.Count; }
		}

		int ILookUpDataFilter.RowCount
		{
			get { return VisibleCount; }
		}

		public IList<object> VisibleRows
		{
			get { return visibleRows; }
		}

		public string FilterText
		{
			get { return filterText; }
			set
			{
				filterText = value ?? string.Empty;
				Refresh();
			}
		}

		public void Refresh()
		{
			visibleRows.Clear();
			StringComparison comparison = item.CaseSensitiveSearch ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
			foreach (object row in item.Rows)
			{
				if (item.GetDisplayText(row).StartsWith(filterText, comparison))
					visibleRows.Add(row);
			}
			FilteredListChanged?.Invoke(this, EventArgs.Empty);
		}
	}
}
