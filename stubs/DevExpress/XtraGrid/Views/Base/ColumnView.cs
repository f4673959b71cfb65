// Stand-in for DevExpress.XtraGrid.Views.Base.ColumnView, its row events and CellToolTipInfo (DevExpress WinForms is
// not served): a view with columns, a focused row and selected rows, kept in step with the GridControl's DataGridView
// (its current row is the focused row, its selected rows the selected rows).
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Base
{
	public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);

	public class FocusedRowChangedEventArgs : EventArgs
	{
		public FocusedRowChangedEventArgs(int prevFocusedRowHandle, int focusedRowHandle)
		{
			PrevFocusedRowHandle = prevFocusedRowHandle;
			FocusedRowHandle = focusedRowHandle;
		}

		public int PrevFocusedRowHandle { get; }
		public int FocusedRowHandle { get; }
	}

	public class CellToolTipInfo
	{
		public CellToolTipInfo(int rowHandle, GridColumn column, object value)
		{
			RowHandle = rowHandle;
			Column = column;
			Value = value;
		}

		public int RowHandle { get; }
		public GridColumn Column { get; }
		public object Value { get; }

		public override bool Equals(object obj) => obj is CellToolTipInfo info && info.RowHandle == RowHandle && info.Column == Column;

		public override int GetHashCode() => RowHandle;
	}

	public delegate void FocusedColumnChangedEventHandler(object sender, FocusedColumnChangedEventArgs e);

	public class FocusedColumnChangedEventArgs : EventArgs
	{
		public FocusedColumnChangedEventArgs(GridColumn prevFocusedColumn, GridColumn focusedColumn)
		{
			PrevFocusedColumn = prevFocusedColumn;
			FocusedColumn = focusedColumn;
		}

		public GridColumn PrevFocusedColumn { get; }

		public GridColumn FocusedColumn { get; }
	}

	public abstract class ColumnView : BaseView
	{
		private GridColumn focusedColumn;

		public event FocusedColumnChangedEventHandler FocusedColumnChanged;

		/// <summary>The focused cell's column: the first shown one until another is focused (as a view with columns has), and
		/// again once the focused one is no longer the view's (its columns made anew). The grid scrolls the focused cell into view.</summary>
		public GridColumn FocusedColumn
		{
			get { return focusedColumn != null && Columns.Contains(focusedColumn) ? focusedColumn : System.Linq.Enumerable.FirstOrDefault(VisibleColumns); }
			set
			{
				if (focusedColumn == value)
					return;
				GridColumn previous = focusedColumn;
				focusedColumn = value;
				SyncGrid();
				FocusedColumnChanged?.Invoke(this, new FocusedColumnChangedEventArgs(previous, value));
			}
		}

		private int focusedRowHandle = GridControl.InvalidRowHandle;
		private int selectionLock;
		private bool syncing;

		public GridColumnCollection Columns { get; }

		protected ColumnView()
		{
			Columns = new GridColumnCollection { View = this };
		}

		/// <summary>The shown columns in their visible order.</summary>
		public GridColumnReadOnlyCollection VisibleColumns => new GridColumnReadOnlyCollection(System.Linq.Enumerable.OrderBy(System.Linq.Enumerable.Where(Columns, c => c.Visible), c => c.VisibleIndex));

		public event FocusedRowChangedEventHandler FocusedRowChanged;

		public event DevExpress.Data.SelectionChangedEventHandler SelectionChanged;

		internal virtual bool ShowColumnHeaders => true;

		/// <summary>Whether the grid shows the rows' cells (a view that draws its rows itself shows none).</summary>
		internal virtual bool ShowsCells => true;

		public virtual bool IsMultiSelect => false;

		public int FocusedRowHandle
		{
			get { return focusedRowHandle; }
			set
			{
				int newHandle = CheckRowHandle(focusedRowHandle, value);
				if (newHandle == focusedRowHandle || !CheckCanLeaveRow(focusedRowHandle, true))
					return;
				int prev = focusedRowHandle;
				focusedRowHandle = newHandle;
				if (!IsMultiSelect)
				{
					DataController.Selection.Clear();
					if (newHandle >= 0)
						DataController.Selection.SetSelected(newHandle, true);
				}
				SyncGrid();
				RaiseFocusedRowChanged(prev, newHandle);
			}
		}

		/// <summary>Data row handles outside the rows become InvalidRowHandle.</summary>
		protected virtual int CheckRowHandle(int currentRowHandle, int newRowHandle)
		{
			if (newRowHandle >= 0 && !DataController.IsValidControllerRowHandle(newRowHandle))
				return RowCount > 0 ? RowCount - 1 : GridControl.InvalidRowHandle;
			return newRowHandle;
		}

		protected virtual void RaiseFocusedRowChanged(int prevFocused, int focusedRowHandle)
		{
			// A disposed view tells its handlers of nothing (its grid may still rebind as it is freed).
			if (!IsDisposing)
				FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(prevFocused, focusedRowHandle));
		}

		/// <summary>The view is being freed or was freed.</summary>
		public bool IsDisposing { get; private set; }

		protected override void Dispose(bool disposing)
		{
			IsDisposing = true;
			base.Dispose(disposing);
		}

		protected virtual void RaiseSelectionChanged(DevExpress.Data.SelectionChangedEventArgs e)
		{
			SelectionChanged?.Invoke(this, e);
		}

		public object GetRow(int rowHandle) => DataController.GetRow(rowHandle);

		public object GetFocusedRow() => GetRow(FocusedRowHandle);

		/// <summary>The handle of a row of the data source: while the filter hides rows of a data table, the handle of its row of that index.</summary>
		public int GetRowHandle(int listSourceIndex)
		{
			if (FilteredTable is System.Data.DataTable table)
				return listSourceIndex >= 0 && listSourceIndex < table.Rows.Count ? Enumerable.Range(0, RowCount).Where(h => GetDataRow(h) == table.Rows[listSourceIndex]).DefaultIfEmpty(GridControl.InvalidRowHandle).First() : GridControl.InvalidRowHandle;
			return DataController.IsValidControllerRowHandle(listSourceIndex) ? listSourceIndex : GridControl.InvalidRowHandle;
		}

		/// <summary>The row's index in the data source: while the filter hides rows of a data table, its index in the table.</summary>
		public int GetDataSourceRowIndex(int rowHandle) => FilteredTable is System.Data.DataTable table && GetDataRow(rowHandle) is System.Data.DataRow row ? table.Rows.IndexOf(row) : rowHandle;

		/// <summary>The data table whose rows the filter (a row filter of its view) hides in part; null with no filter.</summary>
		private System.Data.DataTable FilteredTable => DataController.ListSource is System.Data.DataView view && !string.IsNullOrEmpty(view.RowFilter) && string.IsNullOrEmpty(view.Sort) ? view.Table : null;

		/// <summary>The handle of the row holding the object; InvalidRowHandle when none does.</summary>
		public int FindRow(object row) => DataController.FindRowByRowValue(row);

		public bool IsGroupRow(int rowHandle) => DataController.IsGroupRowHandle(rowHandle);

		public bool IsDataRow(int rowHandle) => DataController.IsValidControllerRowHandle(rowHandle);

		public bool IsNewItemRow(int rowHandle) => rowHandle == GridControl.NewItemRowHandle;

		/// <summary>The row's field, whether a column shows it or not.</summary>
		public object GetRowCellValue(int rowHandle, string fieldName) => GetRowCellValue(rowHandle, Columns[fieldName] ?? new GridColumn { FieldName = fieldName });

		public object GetRowCellValue(int rowHandle, GridColumn column)
		{
			object row = GetRow(rowHandle);
			if (row == null || column == null || column.FieldName == null)
				return null;
			if (row is System.Collections.Generic.IDictionary<string, object> values)
				return values.TryGetValue(column.FieldName, out object value) ? value : null;
			PropertyDescriptor property = TypeDescriptor.GetProperties(row)[column.FieldName];
			return property?.GetValue(row);
		}

		public string GetRowCellDisplayText(int rowHandle, GridColumn column)
		{
			object value = GetRowCellValue(rowHandle, column);
			return RaiseCustomColumnDisplayText(rowHandle, column, value, GetRowCellDisplayTextCore(rowHandle, column, null, value, false));
		}

		public void MakeRowVisible(int rowHandle)
		{
			if (GridControl != null && rowHandle >= 0 && rowHandle < GridControl.Rows.Count && GridControl.Rows[rowHandle].Displayed == false)
				GridControl.FirstDisplayedScrollingRowIndex = rowHandle;
		}

		public void BeginSelection()
		{
			selectionLock++;
			DataController.Selection.BeginSelection();
		}

		public virtual void EndSelection()
		{
			if (selectionLock > 0)
				selectionLock--;
			DataController.Selection.EndSelection();
			SyncGrid();
		}

		public void ClearSelection()
		{
			DataController.Selection.Clear();
			SyncGrid();
			RaiseSelectionChanged(new DevExpress.Data.SelectionChangedEventArgs(CollectionChangeAction.Refresh, GridControl.InvalidRowHandle));
		}

		public void SelectRow(int rowHandle)
		{
			if (DataController.Selection.SetSelected(rowHandle, true))
			{
				SyncGrid();
				RaiseSelectionChanged(new DevExpress.Data.SelectionChangedEventArgs(CollectionChangeAction.Add, rowHandle));
			}
		}

		public void UnselectRow(int rowHandle)
		{
			if (DataController.Selection.SetSelected(rowHandle, false))
			{
				SyncGrid();
				RaiseSelectionChanged(new DevExpress.Data.SelectionChangedEventArgs(CollectionChangeAction.Remove, rowHandle));
			}
		}

		public int[] GetSelectedRows() => DataController.Selection.GetSelectedRows();

		public void SelectAll()
		{
			for (int row = 0; row < RowCount; row++)
				DataController.Selection.SetSelected(row, true);
			SyncGrid();
			RaiseSelectionChanged(new DevExpress.Data.SelectionChangedEventArgs(CollectionChangeAction.Refresh, GridControl.InvalidRowHandle));
		}

		public virtual bool GetRowExpanded(int rowHandle) => false;

		public virtual void SetRowExpanded(int rowHandle, bool expanded)
		{
		}

		public virtual string GetGroupRowDisplayText(int rowHandle) => DataController.GroupInfo.GetGroupRowInfoByHandle(rowHandle)?.GroupValue?.ToString() ?? string.Empty;

		public int SelectedRowsCount => GetSelectedRows().Length;

		/// <summary>
		/// The filter in DataView.RowFilter syntax ("[Category] = 1 OR [Category] = 2", "==" read as "="); it filters rows
		/// that come from a data table. A column of objects of a class (no simple type) is compared by the objects' text, as
		/// the grid compares a value with a text, where the row filter could compare no such object. Empty when there is none.
		/// </summary>
		public string ActiveFilterString
		{
			get { return activeFilterString ?? string.Empty; }
			set
			{
				activeFilterString = value;
				ApplyRowFilter();
			}
		}

		/// <summary>
		/// The text of the find panel: of the rows that come from a data table (or a search control's plain list), only those whose
		/// text in a find column (a visible column named in OptionsFind.FindFilterColumns, "*" for all) holds it, case ignored, are shown.
		/// </summary>
		public string FindFilterText
		{
			get { return findFilterText; }
			set
			{
				if (value == findFilterText)
					return;
				findFilterText = value;
				ApplyRowFilter();
			}
		}

		/// <summary>Filters a data table's rows by the active filter and the find text.</summary>
		private void ApplyRowFilter()
		{
			int handle = FocusedRowHandle;
			System.Data.DataRow focused = GetDataRow(handle);
			if (DataController.ListSource is System.Data.DataView dataView)
			{
				// The criteria language's "==" is the row filter's "=".
				string filter = ActiveFilterString.Replace("==", "=");
				string[] findColumns = ((this as Grid.GridView)?.OptionsFind.FindFilterColumns ?? "*").Split(';');
				System.Collections.Generic.List<string> found = new System.Collections.Generic.List<string>();
				foreach (System.Data.DataColumn column in dataView.Table.Columns)
				{
					string name = "[" + column.ColumnName + "]";
					if (Type.GetTypeCode(column.DataType) == TypeCode.Object && !column.DataType.IsValueType && column.DataType != typeof(object) && column.DataType != typeof(byte[]))
						filter = filter.Replace(name, name = "Convert(" + name + ", 'System.String')");
					if ((column.DataType == typeof(string) || name.StartsWith("Convert")) && Columns[column.ColumnName]?.Visible == true && (findColumns.Contains("*") || findColumns.Contains(column.ColumnName)))
						found.Add(name + " LIKE '%" + System.Text.RegularExpressions.Regex.Replace(findFilterText ?? string.Empty, @"[*%\[\]]", "[$0]").Replace("'", "''") + "%'");
				}
				if (!string.IsNullOrEmpty(findFilterText))
					filter = (filter.Length == 0 ? string.Empty : "(" + filter + ") AND ") + (found.Count == 0 ? "false" : "(" + string.Join(" OR ", found) + ")");
				dataView.RowFilter = filter;
			}
			else if (GridControl?.FindsInList == true && GridControl.ListSource != null && !(GridControl.ListSource is IBindingList))
				GridControl.RefreshDataSource();
			GridControl?.BindRows();
			// The focused row keeps the focus while it is shown; filtered out, it leaves it to the row now under its handle.
			if (focused != null && GetDataRow(FocusedRowHandle) != focused)
			{
				int shown = Enumerable.Range(0, RowCount).Where(h => GetDataRow(h) == focused).DefaultIfEmpty(-1).First();
				if (shown >= 0)
					FocusedRowHandle = shown;
				else if (FocusedRowHandle == handle)
					RaiseFocusedRowChanged(handle, handle);
			}
		}

		/// <summary>Whether a row of a plain list is shown by the find text: a find column's text (a visible text column) holds it, case ignored.</summary>
		internal bool ShowsFoundRow(object row)
		{
			string[] findColumns = ((this as Grid.GridView)?.OptionsFind.FindFilterColumns ?? "*").Split(';');
			PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(row);
			return string.IsNullOrEmpty(findFilterText) || Columns.Cast<GridColumn>().Any(column => column.Visible && (findColumns.Contains("*") || findColumns.Contains(column.FieldName))
				&& properties.Find(column.FieldName ?? string.Empty, false)?.GetValue(row) is string text && text.IndexOf(findFilterText, StringComparison.OrdinalIgnoreCase) >= 0);
		}

		private string activeFilterString;
		private string findFilterText;
		private int dataUpdateLock;

		public void BeginUpdate() => BeginDataUpdate();

		public void EndUpdate() => EndDataUpdate();

		public void BeginDataUpdate()
		{
			dataUpdateLock++;
		}

		public void EndDataUpdate()
		{
			if (dataUpdateLock > 0 && --dataUpdateLock == 0)
				GridControl?.BindRows();
		}

		/// <summary>The data row of a row that comes from a data table; null for others.</summary>
		public System.Data.DataRow GetDataRow(int rowHandle) => (GetRow(rowHandle) as System.Data.DataRowView)?.Row;

		/// <summary>Makes a visible column for each column of the table.</summary>
		public void PopulateColumns(System.Data.DataTable table) => PopulateColumns(table.DefaultView);

		/// <summary>Makes a visible column for each public property of the grid's rows, and shows them.</summary>
		public override void PopulateColumns()
		{
			if (GridControl?.ListSource != null)
			{
				PopulateColumns(GridControl.ListSource);
				GridControl.BindRows();
			}
		}

		/// <summary>Makes a visible column for each public property of the rows (each key of rows that are dictionaries, of its value's type), in place of the
		/// columns there were; a column is captioned with its property's display name.</summary>
		public void PopulateColumns(IList rows)
		{
			Columns.Clear();
			if (rows.Count > 0 && rows[0] is System.Collections.Generic.IDictionary<string, object> dictionary)
			{
				foreach (string key in dictionary.Keys)
					Columns.AddVisible(key).ColumnType = dictionary[key]?.GetType() ?? typeof(object);
				OnPopulateColumns();
				return;
			}
			PropertyDescriptorCollection properties = rows.Count > 0 ? TypeDescriptor.GetProperties(rows[0]) : ListBindingHelper.GetListItemProperties(rows);
			foreach (PropertyDescriptor property in properties)
				if (property.IsBrowsable)
				{
					GridColumn column = Columns.AddVisible(property.Name);
					column.ColumnType = property.PropertyType;
					// The caption is the property's display name (its DisplayName attribute), as DevExpress gives it.
					if (property.DisplayName != property.Name)
						column.Caption = property.DisplayName;
				}
			OnPopulateColumns();
		}

		/// <summary>The columns were made anew from the rows; a derived view sets them up.</summary>
		protected virtual void OnPopulateColumns()
		{
		}

		/// <summary>The text a cell shows for its value; a derived view may give its own (bev is the cell editor's view info, if any).</summary>
		protected virtual string GetRowCellDisplayTextCore(int rowHandle, GridColumn column, DevExpress.XtraEditors.ViewInfo.BaseEditViewInfo bev, object value, bool forGroupRow)
		{
			return value?.ToString() ?? string.Empty;
		}

		public bool IsValidRowHandle(int rowHandle) => DataController.IsValidControllerRowHandle(rowHandle) || IsGroupRow(rowHandle);

		/// <summary>The focused row's value in the focused column (its first column); null without a focused row.</summary>
		public object FocusedValue => IsDataRow(FocusedRowHandle) && Columns.Count > 0 ? GetRowCellValue(FocusedRowHandle, Columns[0]) : null;

		public void ClearColumnsFilter()
		{
			ActiveFilterString = string.Empty;
		}

		public event System.Windows.Forms.MouseEventHandler MouseUp;

		public event EventHandler DoubleClick;

		private void Grid_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e) => MouseUp?.Invoke(this, e);

		/// <summary>The view tells of a double click with the mouse's arguments (DXMouseEventArgs), as DevExpress's does.</summary>
		private void Grid_DoubleClick(object sender, EventArgs e) => DoubleClick?.Invoke(this, DevExpress.Utils.DXMouseEventArgs.GetMouseArgs(sender as System.Windows.Forms.Control, e));

		protected override void OnGridControlChanged(GridControl prevControl)
		{
			base.OnGridControlChanged(prevControl);
			if (prevControl != null)
			{
				prevControl.CurrentCellChanged -= Grid_CurrentCellChanged;
				prevControl.SelectionChanged -= Grid_SelectionChanged;
				prevControl.MouseUp -= Grid_MouseUp;
				prevControl.DoubleClick -= Grid_DoubleClick;
			}
			if (GridControl != null)
			{
				GridControl.MultiSelect = IsMultiSelect;
				GridControl.CurrentCellChanged += Grid_CurrentCellChanged;
				GridControl.SelectionChanged += Grid_SelectionChanged;
				GridControl.MouseUp += Grid_MouseUp;
				GridControl.DoubleClick += Grid_DoubleClick;
			}
		}

		protected override void VisualClientNotifyDataRefresh()
		{
			base.VisualClientNotifyDataRefresh();
			if (GridControl != null)
				GridControl.MultiSelect = IsMultiSelect;
			if (focusedRowHandle >= RowCount || (focusedRowHandle < 0 && RowCount > 0 && focusedRowHandle == GridControl.InvalidRowHandle))
			{
				int prev = focusedRowHandle;
				focusedRowHandle = RowCount > 0 ? 0 : GridControl.InvalidRowHandle;
				if (!IsMultiSelect && focusedRowHandle >= 0)
					DataController.Selection.SetSelected(focusedRowHandle, true);
				RaiseFocusedRowChanged(prev, focusedRowHandle);
			}
			SyncGrid();
		}

		private void SyncGrid()
		{
			if (GridControl == null || syncing || selectionLock > 0)
				return;
			syncing = true;
			try
			{
				DataGridView grid = GridControl;
				// The grid's current cell is the focused row's cell of the focused column where the grid shows it, else of its first column.
				if (focusedRowHandle >= 0 && focusedRowHandle < grid.Rows.Count && grid.Columns.Count > 0)
				{
					DataGridViewColumn current = grid.Columns.Cast<DataGridViewColumn>().FirstOrDefault(c => c.Visible && c.Tag == FocusedColumn) ?? grid.Columns.Cast<DataGridViewColumn>().FirstOrDefault(c => c.Visible);
					if (current != null)
						grid.CurrentCell = grid.Rows[focusedRowHandle].Cells[current.Index];
					GridControl.ScrollToColumn(FocusedColumn);
				}
				grid.ClearSelection();
				foreach (int rowHandle in GetSelectedRows())
					if (rowHandle >= 0 && rowHandle < grid.Rows.Count)
						grid.Rows[rowHandle].Selected = true;
			}
			finally
			{
				syncing = false;
			}
		}

		private void Grid_CurrentCellChanged(object sender, EventArgs e)
		{
			if (syncing || GridControl.CurrentCell == null)
				return;
			syncing = true;
			try
			{
				FocusedRowHandle = GridControl.CurrentCell.RowIndex;
			}
			finally
			{
				syncing = false;
			}
		}

		private void Grid_SelectionChanged(object sender, EventArgs e)
		{
			if (syncing)
				return;
			DataController.Selection.Clear();
			foreach (DataGridViewRow row in GridControl.SelectedRows)
				DataController.Selection.SetSelected(row.Index, true);
			// The grid tells of a clicked row's selection before it tells of its current cell, which it has already moved: the focused row follows it first.
			Grid_CurrentCellChanged(sender, e);
			RaiseSelectionChanged(new DevExpress.Data.SelectionChangedEventArgs(CollectionChangeAction.Refresh, GridControl.InvalidRowHandle));
		}

		/// <summary>The layout: each column's field, visible index and width.</summary>
		protected override void SaveLayout(Stream stream)
		{
			var layout = new XElement("Layout",
				new XAttribute("View", ViewName),
				Columns.Select(c => new XElement("Column",
					new XAttribute("Name", c.Name ?? c.FieldName ?? string.Empty),
					new XAttribute("FieldName", c.FieldName ?? string.Empty),
					new XAttribute("VisibleIndex", c.VisibleIndex),
					new XAttribute("Width", c.Width))));
			layout.Save(stream);
		}

		protected override void RestoreLayout(Stream stream)
		{
			XElement layout = XElement.Load(stream);
			foreach (XElement element in layout.Elements("Column"))
			{
				string name = (string)element.Attribute("Name");
				GridColumn column = Columns.FirstOrDefault(c => (c.Name ?? c.FieldName) == name);
				if (column == null)
					continue;
				column.VisibleIndex = (int)element.Attribute("VisibleIndex");
				column.Width = (int)element.Attribute("Width");
			}
			GridControl?.BindRows();
		}

		/// <summary>Raised for handlers that draw a data cell (see DrawCell).</summary>
		public event RowCellCustomDrawEventHandler CustomDrawCell;

		/// <summary>
		/// Draws a data cell through the CustomDrawCell handlers, over its background: they get its bounds within the grid
		/// lines, an appearance of the cell style's font and colours (the selection's on a selected row), its value (an unbound
		/// column's too) and text, its layout with its editor's view info. A handler that set Handled drew the cell; otherwise
		/// the cell's text (or check box, image) is drawn in the text and appearance the handlers left, beside the error icon
		/// a handler set on the editor's view info. Without a handler the grid draws the cell itself.
		/// </summary>
		internal void DrawCell(DataGridViewCellPaintingEventArgs e, GridColumn column)
		{
			if (CustomDrawCell == null)
				return;
			bool selected = (e.State & DataGridViewElementStates.Selected) != 0;
			System.Drawing.Color backColor = selected ? e.CellStyle.SelectionBackColor : e.CellStyle.BackColor;
			DevExpress.Utils.AppearanceObjectEx appearance = new DevExpress.Utils.AppearanceObjectEx { Font = e.CellStyle.Font, ForeColor = selected ? e.CellStyle.SelectionForeColor : e.CellStyle.ForeColor, BackColor = backColor };
			appearance.TextOptions.HAlignment = (e.CellStyle.Alignment & (DataGridViewContentAlignment.TopCenter | DataGridViewContentAlignment.MiddleCenter | DataGridViewContentAlignment.BottomCenter)) != 0 ? DevExpress.Utils.HorzAlignment.Center
				: (e.CellStyle.Alignment & (DataGridViewContentAlignment.TopRight | DataGridViewContentAlignment.MiddleRight | DataGridViewContentAlignment.BottomRight)) != 0 ? DevExpress.Utils.HorzAlignment.Far : DevExpress.Utils.HorzAlignment.Near;
			appearance.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
			System.Drawing.Rectangle bounds = new System.Drawing.Rectangle(e.CellBounds.X, e.CellBounds.Y, e.CellBounds.Width - 1, e.CellBounds.Height - 1);
			System.Drawing.Drawing2D.GraphicsState state = e.Graphics.Save();
			try
			{
				e.Graphics.SetClip(bounds, System.Drawing.Drawing2D.CombineMode.Intersect);
				using (DevExpress.Utils.Drawing.GraphicsCache cache = new DevExpress.Utils.Drawing.GraphicsCache(e.Graphics))
				{
					cache.FillRectangle(backColor, bounds);
					object value = column.UnboundDataType != null && GridControl.ListSource != null && e.RowIndex < GridControl.ListSource.Count ? GetUnboundValue(column, e.RowIndex, GridControl.ListSource[e.RowIndex]) : GetRowCellValue(e.RowIndex, column);
					bool focused = e.RowIndex == FocusedRowHandle;
					DevExpress.XtraGrid.Views.Grid.ViewInfo.GridRowCellState cellState = (focused ? DevExpress.XtraGrid.Views.Grid.ViewInfo.GridRowCellState.Focused : 0) | (selected ? DevExpress.XtraGrid.Views.Grid.ViewInfo.GridRowCellState.Selected : 0)
						| (focused && column == FocusedColumn ? DevExpress.XtraGrid.Views.Grid.ViewInfo.GridRowCellState.FocusedCell : 0);
					RowCellCustomDrawEventArgs args = RaiseCustomDrawCell(cache, bounds, appearance, e.RowIndex, column, value, e.FormattedValue as string ?? e.Value?.ToString() ?? string.Empty, cellState, out DevExpress.XtraEditors.ViewInfo.BaseEditViewInfo editor);
					if (!args.Handled)
					{
						if (appearance.GetBackColor() != backColor)
							cache.FillRectangle(appearance.GetBackColor(), bounds);
						System.Drawing.Rectangle text = new System.Drawing.Rectangle(bounds.X + 2, bounds.Y, bounds.Width - 4, bounds.Height);
						// An error icon a handler set on the cell's editor stands at the cell's right, its text beside it.
						if (editor.ShowErrorIcon && editor.ErrorIcon != null)
						{
							int side = System.Math.Min(bounds.Height - 2, editor.ErrorIcon.Height);
							editor.ErrorIconBounds = new System.Drawing.Rectangle(bounds.Right - side - 2, bounds.Y + (bounds.Height - side) / 2, side, side);
							e.Graphics.DrawImage(editor.ErrorIcon, editor.ErrorIconBounds);
							text.Width -= side + 2;
						}
						if (e.FormattedValue is string || e.FormattedValue == null)
							appearance.DrawString(cache, args.DisplayText, text);
						else
							e.Paint(e.ClipBounds, DataGridViewPaintParts.ContentForeground);
					}
				}
			}
			finally
			{
				e.Graphics.Restore(state);
			}
			e.Paint(e.ClipBounds, DataGridViewPaintParts.Border | DataGridViewPaintParts.Focus);
			e.Handled = true;
		}

		/// <summary>
		/// The room a cell's drawing takes beside its text: the CustomDrawCell handlers are asked to draw the cell (on a scrap
		/// bitmap); an image they put in its appearance takes its width and a gap. The text is the one they leave to draw. While
		/// the grid binds its rows (its cells are not drawn then) the cell is measured as its text alone.
		/// </summary>
		internal int MeasureCellDrawing(int rowHandle, GridColumn column, ref string text)
		{
			if (CustomDrawCell == null || GridControl == null || GridControl.IsBinding)
				return 0;
			System.Drawing.Rectangle bounds = new System.Drawing.Rectangle(0, 0, System.Math.Max(column.Width, 1), 20);
			using (System.Drawing.Bitmap scrap = new System.Drawing.Bitmap(bounds.Width, bounds.Height))
			using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(scrap))
			using (DevExpress.Utils.Drawing.GraphicsCache cache = new DevExpress.Utils.Drawing.GraphicsCache(graphics))
			{
				DevExpress.Utils.AppearanceObjectEx appearance = new DevExpress.Utils.AppearanceObjectEx { Font = GridControl.Font };
				text = RaiseCustomDrawCell(cache, bounds, appearance, rowHandle, column, GetRowCellValue(rowHandle, column), text, 0, out _).DisplayText;
				return appearance.Image == null ? 0 : appearance.Image.Width + 4;
			}
		}

		/// <summary>
		/// Raises CustomDrawCell for a cell of the value and text in the bounds, its layout (the cell info) holding the state
		/// given and its editor's view info, which is handed back.
		/// </summary>
		private RowCellCustomDrawEventArgs RaiseCustomDrawCell(DevExpress.Utils.Drawing.GraphicsCache cache, System.Drawing.Rectangle bounds, DevExpress.Utils.AppearanceObjectEx appearance,
			int rowHandle, GridColumn column, object value, string text, DevExpress.XtraGrid.Views.Grid.ViewInfo.GridRowCellState state, out DevExpress.XtraEditors.ViewInfo.BaseEditViewInfo editor)
		{
			editor = new DevExpress.XtraEditors.ViewInfo.BaseEditViewInfo(column.ColumnEdit) { EditValue = value, Bounds = bounds };
			RowCellCustomDrawEventArgs args = new RowCellCustomDrawEventArgs(cache, bounds, appearance, rowHandle, column, value, text)
			{
				Cell = new DevExpress.XtraGrid.Views.Grid.ViewInfo.GridCellInfo(column, rowHandle, editor) { Bounds = bounds, State = state }
			};
			CustomDrawCell(this, args);
			return args;
		}

		public event RowFilterEventHandler CustomRowFilter;

		public event CustomColumnDisplayTextEventHandler CustomColumnDisplayText;

		/// <summary>The text a data cell of the value shows: the text given, as the CustomColumnDisplayText handlers leave it.</summary>
		internal string RaiseCustomColumnDisplayText(int rowHandle, GridColumn column, object value, string displayText)
		{
			if (CustomColumnDisplayText == null)
				return displayText;
			CustomColumnDisplayTextEventArgs e = new CustomColumnDisplayTextEventArgs(column, GetDataSourceRowIndex(rowHandle), value, displayText);
			CustomColumnDisplayText(this, e);
			return e.DisplayText;
		}

		/// <summary>The columns the filter editor offers conditions on.</summary>
		protected virtual DevExpress.XtraEditors.Filtering.FilterColumnCollection CreateFilterColumnCollection()
		{
			return new DevExpress.XtraEditors.Filtering.FilterColumnCollection();
		}

		public DevExpress.XtraGrid.Columns.GridColumnSortInfoCollection SortInfo { get; } = new DevExpress.XtraGrid.Columns.GridColumnSortInfoCollection();

		public ColumnViewOptionsFilter OptionsFilter { get; } = new ColumnViewOptionsFilter();

		/// <summary>Asked for the values of unbound columns.</summary>
		public event CustomColumnDataEventHandler CustomUnboundColumnData;

		protected virtual void RaiseCustomUnboundColumnData(CustomColumnDataEventArgs e)
		{
			CustomUnboundColumnData?.Invoke(this, e);
		}

		/// <summary>The value of an unbound column's cell of a row.</summary>
		internal object GetUnboundValue(GridColumn column, int listSourceRowIndex, object row)
		{
			CustomColumnDataEventArgs e = new CustomColumnDataEventArgs(column, listSourceRowIndex, row);
			RaiseCustomUnboundColumnData(e);
			return e.Value;
		}

		/// <summary>Whether the focus may leave the current row.</summary>
		protected virtual bool CheckCanLeaveRow(int currentRowHandle, bool raiseUpdateCurrentRow) => true;

		/// <summary>A cell's value was changed through the view.</summary>
		public event CellValueChangedEventHandler CellValueChanged;

		/// <summary>Writes the value to the row's field (a dictionary row's key) and tells CellValueChanged.</summary>
		public void SetRowCellValue(int rowHandle, GridColumn column, object value)
		{
			object row = GetRow(rowHandle);
			if (row == null || column == null)
				return;
			if (row is System.Collections.Generic.IDictionary<string, object> values)
				values[column.FieldName] = value;
			else
			{
				PropertyDescriptor property = TypeDescriptor.GetProperties(row)[column.FieldName];
				if (property == null || property.IsReadOnly)
					return;
				property.SetValue(row, value);
			}
			GridControl?.Invalidate();
			CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(rowHandle, column, value));
		}

		public void SetRowCellValue(int rowHandle, string fieldName, object value) => SetRowCellValue(rowHandle, Columns[fieldName], value);

		public void SetFocusedRowCellValue(string fieldName, object value) => SetRowCellValue(FocusedRowHandle, fieldName, value);

		public object GetFocusedRowCellValue(string fieldName) => GetRowCellValue(FocusedRowHandle, fieldName);

		public object GetFocusedRowCellValue(GridColumn column) => GetRowCellValue(FocusedRowHandle, column);

		/// <summary>The value of the field in the row of the data source at that index.</summary>
		public object GetListSourceRowCellValue(int listSourceRowIndex, string fieldName) => GetRowCellValue(GetRowHandle(listSourceRowIndex), fieldName);

		/// <summary>The rows the view shows: the list a list source such as a table gives (its DataView); a typed list or a list as set.</summary>
		public object DataSource => GridControl?.DataSource is IListSource && !(GridControl.DataSource is ITypedList) ? GridControl.ListSource : GridControl?.DataSource;
	}

	public class ColumnViewOptionsFilter
	{
		public bool AllowFilterEditor { get; set; } = true;
	}
}
