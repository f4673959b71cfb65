// Stand-in for the row navigation members of DevExpress.XtraGrid.Views.Grid.GridView (DevExpress WinForms is not
// served). The stand-in grid shows its data rows in list order, one visible row per row handle, with no group rows:
// a row's visible index is its handle, a group row has no children, a data row no parent group.
using System;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Views.Grid
{
	public class GridOptionsFilter
	{
		public bool AllowFilterEditor { get; set; } = true;

		public bool AllowColumnMRUFilterList { get; set; } = true;

		public bool AllowMRUFilterList { get; set; } = true;
	}

	public partial class GridView
	{
		public GridOptionsFilter OptionsFilter { get; } = new GridOptionsFilter();

		/// <summary>Raised when the number of rows changes (the grid's data source is set or refreshed).</summary>
		public event EventHandler RowCountChanged;

		public event CustomColumnSortEventHandler CustomColumnSort;

		public event InvalidRowExceptionEventHandler InvalidRowException;

		/// <summary>A cell's new value was refused (raised by the editors that check their values).</summary>
		public event InvalidValueExceptionEventHandler InvalidValueException;

		public int DataRowCount => RowCount;

		/// <summary>The first row shown; setting it scrolls that row to the top.</summary>
		public int TopRowIndex
		{
			get
			{
				System.Windows.Forms.DataGridView view = GridControl;
				return view != null && view.FirstDisplayedScrollingRowIndex >= 0 ? view.FirstDisplayedScrollingRowIndex : 0;
			}
			set
			{
				if (IsDataRow(value))
					GridControl?.ScrollToRow(value);
			}
		}

		/// <summary>Whether the row is shown whole, in part or not at all in the grid's window.</summary>
		public RowVisibleState IsRowVisible(int rowHandle)
		{
			System.Windows.Forms.DataGridView view = GridControl;
			if (view == null || !IsDataRow(rowHandle) || rowHandle >= view.Rows.Count)
				return RowVisibleState.Hidden;
			int whole = view.DisplayedRowCount(false), shown = view.DisplayedRowCount(true), top = TopRowIndex;
			if (rowHandle >= top && rowHandle < top + whole)
				return RowVisibleState.Visible;
			return rowHandle >= top && rowHandle < top + shown ? RowVisibleState.Partially : RowVisibleState.Hidden;
		}

		public int GetVisibleIndex(int rowHandle) => IsDataRow(rowHandle) ? rowHandle : -1;

		public int GetVisibleRowHandle(int rowVisibleIndex) => IsDataRow(rowVisibleIndex) ? rowVisibleIndex : GridControl.InvalidRowHandle;

		public int GetParentRowHandle(int rowHandle) => DataController.GetParentRowHandle(rowHandle);

		public int GetChildRowCount(int rowHandle) => 0;

		public int GetChildRowHandle(int rowHandle, int childIndex) => GridControl.InvalidRowHandle;

		public GridColumn GetVisibleColumn(int visibleIndex)
		{
			int index = 0;
			foreach (GridColumn column in Columns)
			{
				if (!column.Visible)
					continue;
				if (index++ == visibleIndex)
					return column;
			}
			return null;
		}

		public void ClearGrouping()
		{
			foreach (GridColumn column in Columns)
				column.UnGroup();
		}

		public event RowEventHandler GroupRowExpanded;

		public event RowEventHandler GroupRowCollapsed;

		/// <summary>Collapses each group row.</summary>
		public virtual void CollapseAllGroups()
		{
			for (int rowHandle = -1; IsGroupRow(rowHandle) && DataController.GroupInfo.GetGroupRowInfoByHandle(rowHandle) != null; rowHandle--)
			{
				SetRowExpanded(rowHandle, false);
				GroupRowCollapsed?.Invoke(this, new RowEventArgs(rowHandle));
			}
		}

		/// <summary>A column's width changed; a derived view lays out the others.</summary>
		protected virtual void OnColumnWidthChanged(GridColumn column)
		{
		}

		protected internal void RaiseGroupRowExpanded(int rowHandle) => GroupRowExpanded?.Invoke(this, new RowEventArgs(rowHandle));

		public void BeginSort() => BeginDataUpdate();

		public void EndSort() => EndDataUpdate();

		public void MakeRowVisible(int rowHandle, bool invalidate) => MakeRowVisible(rowHandle);

		/// <summary>Orders two values of a column through CustomColumnSort; null when no handler decided.</summary>
		protected internal int? RaiseCustomColumnSort(GridColumn column, object value1, object value2)
		{
			CustomColumnSortEventArgs args = new CustomColumnSortEventArgs(column, value1, value2);
			CustomColumnSort?.Invoke(this, args);
			return args.Handled ? args.Result : (int?)null;
		}

		/// <summary>A row edit failed: handlers say how; true when the exception is to be thrown.</summary>
		protected internal bool RaiseInvalidRowException(Exception exception, int rowHandle)
		{
			InvalidRowExceptionEventArgs args = new InvalidRowExceptionEventArgs(exception, rowHandle);
			InvalidRowException?.Invoke(this, args);
			return args.ExceptionMode == DevExpress.XtraEditors.Controls.ExceptionMode.ThrowException;
		}

		protected internal void RaiseRowCountChanged() => RowCountChanged?.Invoke(this, EventArgs.Empty);
	}
}
