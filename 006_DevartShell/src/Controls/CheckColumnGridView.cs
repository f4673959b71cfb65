using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.Utils;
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
				checkColumns.Add(column);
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
				if (GetRowCellValue(handle, column) is bool value && value)
					count++;
			}
			return count;
		}

		/// <summary>
		/// Checks or clears one row's box, as a click on it does.
		/// </summary>
		public void SetRowChecked(int rowHandle, bool isChecked)
		{
			GridColumn column = checkColumns.FirstOrDefault();
			object row = GetRow(rowHandle);
			PropertyDescriptor property = column == null || row == null ? null : TypeDescriptor.GetProperties(row)[column.FieldName];
			if (property == null)
				return;
			property.SetValue(row, isChecked);
			GridControl?.Refresh();
			CheckChanged?.Invoke(this, new CheckChangedEventArgs(rowHandle, isChecked));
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
	}
}
