using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace Devart.Shell.Controls
{
	/// <summary>
	/// A grid view whose rows carry a check box (the view model's Checked column); the result lists set it up. SetRowChecked
	/// and SetAllChecked check rows as their boxes would and raise CheckChanged, or BeforeGroupCheckToggle and
	/// GroupCheckToggled around a check of all rows.
	/// </summary>
	public class CheckColumnGridView : GridView
	{
		private readonly List<GridColumn> checkColumns = new List<GridColumn>();

		protected bool isDisposing;

		public event CheckChangedEventHandler CheckChanged;

		public event GroupCheckToggledEventHandler BeforeGroupCheckToggle;

		public event GroupCheckToggledEventHandler GroupCheckToggled;

		public bool SimulateMultiCheck { get; set; }

		public bool UseGdiPlusPainter { get; set; }

		public bool AllowEditorNullInput { get; set; } = true;

		public bool AllowReorderingDuringCustomization { get; set; } = true;

		public bool AlwaysShowHint { get; set; }

		public ushort BestFitMaxColumnsCount { get; set; }

		public string CustomizationHelpKeyword { get; set; }

		public bool DoubleClickSupressesClick { get; set; }

		public bool KeepSelection { get; set; } = true;

		/// <summary>
		/// The column's cells are the rows' check boxes.
		/// </summary>
		public void AddCheckColumn(GridColumn column)
		{
			if (column != null && !checkColumns.Contains(column))
			{
				checkColumns.Add(column);
				CheckColumns[column] = new HeaderCheckController(this, column);
			}
		}

		/// <summary>
		/// The header check box of each check column.
		/// </summary>
		protected Dictionary<GridColumn, BaseCheckController> CheckColumns { get; } = new Dictionary<GridColumn, BaseCheckController>();

		/// <summary>
		/// The group rows' check boxes of each check column, by group row handle.
		/// </summary>
		protected Dictionary<GridColumn, Dictionary<int, BaseCheckController>> GroupCheckColumns { get; } = new Dictionary<GridColumn, Dictionary<int, BaseCheckController>>();

		/// <summary>
		/// The column's group rows get check boxes too.
		/// </summary>
		public void AddGroupCheckColumn(GridColumn column)
		{
			if (column != null && !GroupCheckColumns.ContainsKey(column))
				GroupCheckColumns[column] = new Dictionary<int, BaseCheckController>();
		}

		public void ClearCheckColumns()
		{
			checkColumns.Clear();
			CheckColumns.Clear();
		}

		public void ClearGroupCheckColumns()
		{
			GroupCheckColumns.Clear();
		}

		/// <summary>
		/// Recounts the rows of the check column and sets its header's state from them.
		/// </summary>
		public virtual void UpdateCheckStates(GridColumn checkColumn)
		{
			if (isDisposing || checkColumn == null || !CheckColumns.TryGetValue(checkColumn, out BaseCheckController check))
				return;
			check.Reset();
			check.TotalCount = RowCount;
			check.CheckedCount = GetCheckedCount(checkColumn, true);
			check.UncheckedCount = check.TotalCount - check.CheckedCount;
			check.UpdateState();
		}

		internal void ToggleCheckController(BaseCheckController check)
		{
			OnCheckControllerToggle(check);
		}

		/// <summary>
		/// A header's box was clicked: all rows are checked, or cleared when they all were.
		/// </summary>
		protected virtual void OnCheckControllerToggle(BaseCheckController activeCheck)
		{
			if (activeCheck == null)
				return;
			SetAllChecked(activeCheck.State != CheckState.Checked);
			UpdateCheckStates(activeCheck.Column);
		}

		/// <summary>
		/// Sets one row's box in the column, as a click on it does (a flag through the view, which tells CellValueChanged).
		/// </summary>
		protected virtual void SetCellCheckState(GridColumn column, int rowHandle, CheckState state, CheckEdit checkEdit)
		{
			object row = GetRow(rowHandle);
			PropertyDescriptor property = column == null || row == null ? null : TypeDescriptor.GetProperties(row)[column.FieldName];
			if (property == null)
				return;
			object value = property.GetValue(row);
			// A cell holding an object rather than a flag is checked through its column's editor, which sets the
			// object's own flag.
			if (value != null && !(value is bool) && column.ColumnEdit is DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit item && item.CreateEditor() is CheckEdit editor)
			{
				using (editor)
				{
					editor.EditValue = value;
					editor.CheckState = state;
				}
			}
			else
				SetRowCellValue(rowHandle, column, state == CheckState.Checked);
			GridControl?.Refresh();
			OnCheckChanged(new CheckChangedEventArgs(column, rowHandle, GetDataSourceRowIndex(rowHandle), state));
		}

		protected virtual void OnCheckChanged(CheckChangedEventArgs e)
		{
			CheckChanged?.Invoke(this, e);
		}

		protected virtual void OnGroupCheckToggled(GridColumn column, bool isChecked)
		{
			GroupCheckToggled?.Invoke(this, new GroupCheckToggledEventArgs(DevExpress.XtraGrid.GridControl.InvalidRowHandle, isChecked) { Column = column });
		}

		protected override void Dispose(bool disposing)
		{
			isDisposing = true;
			base.Dispose(disposing);
		}

		public bool IsCheckColumn(GridColumn column)
		{
			return checkColumns.Contains(column);
		}

		/// <summary>
		/// The rows whose check box in the column is checked; dataRowsOnly leaves group rows out (they have none here).
		/// </summary>
		public long GetCheckedCount(GridColumn column, bool dataRowsOnly)
		{
			if (column == null)
				return 0;
			long count = 0;
			for (int handle = 0; handle < RowCount; handle++)
			{
				if (IsCellChecked(column, handle))
					count++;
			}
			return count;
		}

		private bool IsCellChecked(GridColumn column, int rowHandle)
		{
			object value = GetRowCellValue(rowHandle, column);
			return value is bool flag ? flag : value != null && column.ColumnEdit is DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit item && item.GetCheckState(value) == CheckState.Checked;
		}

		/// <summary>
		/// Checks or clears one row's box, as a click on it does.
		/// </summary>
		public void SetRowChecked(int rowHandle, bool isChecked)
		{
			SetCellCheckState(checkColumns.FirstOrDefault(), rowHandle, isChecked ? CheckState.Checked : CheckState.Unchecked, null);
		}

		/// <summary>
		/// Checks or clears every row, as the column header's box does.
		/// </summary>
		public void SetAllChecked(bool isChecked)
		{
			GroupCheckToggledEventArgs e = new GroupCheckToggledEventArgs(DevExpress.XtraGrid.GridControl.InvalidRowHandle, isChecked);
			BeforeGroupCheckToggle?.Invoke(this, e);
			for (int rowHandle = 0; rowHandle < RowCount; rowHandle++)
				SetRowChecked(rowHandle, isChecked);
			GroupCheckToggled?.Invoke(this, e);
		}

		/// <summary>
		/// Checks or unchecks the row's cell in the check column as its box would.
		/// </summary>
		public void SetCellCheckState(GridColumn column, int rowHandle, CheckState state)
		{
			SetCellCheckState(column, rowHandle, state, null);
		}

		protected override void OnGridControlChanged(DevExpress.XtraGrid.GridControl prevControl)
		{
			base.OnGridControlChanged(prevControl);
			if (prevControl != null)
			{
				prevControl.CellMouseClick -= GridControl_CellMouseClick;
				prevControl.KeyDown -= GridControl_KeyDown;
			}
			if (GridControl != null)
			{
				GridControl.CellMouseClick += GridControl_CellMouseClick;
				GridControl.KeyDown += GridControl_KeyDown;
			}
		}

		/// <summary>
		/// A left click on a row's box in a check column toggles it, as its editor does (where the column and the
		/// ShowingEditor handlers let the cell be edited).
		/// </summary>
		private void GridControl_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
		{
			if (e.Button != MouseButtons.Left || e.RowIndex < 0 || e.ColumnIndex < 0 || !(GridControl.Columns[e.ColumnIndex].Tag is GridColumn column) || !IsCheckColumn(column) || !column.OptionsColumn.AllowEdit)
				return;
			FocusedRowHandle = e.RowIndex;
			FocusedColumn = column;
			if (RaiseShowingEditor())
				ToggleCell(column, e.RowIndex);
		}

		/// <summary>
		/// Space toggles the focused row's check box (unless a handler of the view took the key).
		/// </summary>
		private void GridControl_KeyDown(object sender, KeyEventArgs e)
		{
			if (!e.Handled && e.KeyData == Keys.Space && checkColumns.Count > 0 && IsDataRow(FocusedRowHandle))
			{
				object before = GetRowCellValue(FocusedRowHandle, checkColumns[0]);
				ToggleCell(checkColumns[0], FocusedRowHandle);
				// A row read once from its source (a comparison's records) shows the new state, as after a click.
				if (before is bool flag && Equals(GetRowCellValue(FocusedRowHandle, checkColumns[0]), before))
					SetRowCellValue(FocusedRowHandle, checkColumns[0], !flag);
				e.Handled = true;
			}
		}

		private void ToggleCell(GridColumn column, int rowHandle)
		{
			SetCellCheckState(column, rowHandle, IsCellChecked(column, rowHandle) ? CheckState.Unchecked : CheckState.Checked, null);
			UpdateCheckStates(column);
		}

		/// <summary>
		/// Sets every check column's header state from its rows (after the rows were filled from outside the grid).
		/// </summary>
		public void UpdateAllCheckStates()
		{
			foreach (GridColumn column in new List<GridColumn>(CheckColumns.Keys))
				UpdateCheckStates(column);
		}
	}
}
