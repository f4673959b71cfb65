// Stand-in for DevExpress.XtraGrid.Views.Grid.GridView, its option groups and GridHitInfo (DevExpress WinForms is not
// served): the table view of a GridControl.
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Base.ViewInfo;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Views.Grid
{
	public class GridOptionsView
	{
		private bool showColumnHeaders = true;

		/// <summary>The view whose grid shows or hides its headers as soon as ShowColumnHeaders changes.</summary>
		internal GridView View { get; set; }

		public bool ShowColumnHeaders
		{
			get { return showColumnHeaders; }
			set
			{
				showColumnHeaders = value;
				if (View?.GridControl != null && View.GridControl.MainView == View)
					View.GridControl.ColumnHeadersVisible = value;
			}
		}
		public bool ShowAutoFilterRow { get; set; }
		public bool ShowGroupPanel { get; set; } = true;
		public bool ShowIndicator { get; set; } = true;
		public DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode ShowFilterPanelMode { get; set; }
		public bool RowAutoHeight { get; set; }
		public bool ColumnAutoWidth { get; set; } = true;
		public DefaultBoolean ShowVerticalLines { get; set; } = DefaultBoolean.Default;
		public DefaultBoolean ShowHorizontalLines { get; set; } = DefaultBoolean.Default;
		/// <summary>The band headers of a banded view.</summary>
		public bool ShowBands { get; set; } = true;
		public GridAnimationType AnimationType { get; set; }
		public GroupFooterShowMode GroupFooterShowMode { get; set; }
		public bool ShowDetailButtons { get; set; } = true;
		public DefaultBoolean ShowPreviewRowLines { get; set; } = DefaultBoolean.Default;

		public ShowButtonModeEnum ShowButtonMode { get; set; }

		/// <summary>Whether group rows draw HTML tags (the stand-in draws the text as it is).</summary>
		public bool AllowHtmlDrawGroups { get; set; }

		public DevExpress.XtraEditors.WaitAnimationOptions WaitAnimationOptions { get; set; }

		public bool AllowCellMerge { get; set; }

		public bool ShowFooter { get; set; }
	}

	/// <summary>The master-detail options of a view; the stand-in shows no details.</summary>
	public class GridOptionsDetail
	{
		public bool EnableMasterViewMode { get; set; } = true;
		public bool ShowDetailTabs { get; set; } = true;
	}

	public class GridOptionsCustomization
	{
		public DefaultBoolean UseAdvancedCustomizationForm { get; set; } = DefaultBoolean.Default;
		public bool AllowColumnMoving { get; set; } = true;
		public bool AllowFilter { get; set; } = true;
		public bool AllowSort { get; set; } = true;
		public bool AllowGroup { get; set; } = true;
		public bool AllowQuickHideColumns { get; set; } = true;
		public bool AllowColumnResizing { get; set; } = true;
	}

	public class GridOptionsClipboard
	{
		public DefaultBoolean CopyColumnHeaders { get; set; } = DefaultBoolean.Default;
	}

	public class GridOptionsHint
	{
		public bool ShowCellHints { get; set; } = true;
	}

	public class GridOptionsSelection
	{
		public bool MultiSelect { get; set; }
		public GridMultiSelectMode MultiSelectMode { get; set; }
		public bool EnableAppearanceFocusedRow { get; set; } = true;
		public bool EnableAppearanceFocusedCell { get; set; } = true;
		public bool EnableAppearanceHideSelection { get; set; } = true;
		public bool UseIndicatorForSelection { get; set; } = true;
		public DefaultBoolean EnableAppearanceHotTrackedRow { get; set; } = DefaultBoolean.Default;
	}

	public class GridOptionsBehavior
	{
		public bool Editable { get; set; } = true;
		public bool ReadOnly { get; set; }
		public bool AllowIncrementalSearch { get; set; }
		public DefaultBoolean AllowAddRows { get; set; }
		public DefaultBoolean AllowDeleteRows { get; set; }
		public DevExpress.Utils.EditorShowMode EditorShowMode { get; set; }
		public bool FocusLeaveOnTab { get; set; }
		public DefaultBoolean AllowFixedGroups { get; set; } = DefaultBoolean.Default;

		public bool CopyToClipboardWithColumnHeaders { get; set; } = true;

		/// <summary>Whether the focused row stays where it was when the rows change.</summary>
		public bool KeepFocusedRowOnUpdate { get; set; } = true;

		/// <summary>Whether the view makes its columns from the data source's fields (the stand-in grid makes none by itself).</summary>
		public bool AutoPopulateColumns { get; set; } = true;
	}

	public class GridHitInfo : BaseHitInfo
	{
		public GridColumn Column { get; set; }
		public bool InRow { get; set; }
		public bool InRowCell { get; set; }
		public bool InGroupRow { get; set; }
		public bool InDataRow => InRow && !InGroupRow;
		public DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest HitTest { get; set; }

		/// <summary>The point the hit was calculated for.</summary>
		public Point HitPoint { get; set; }
	}

	public partial class GridView : ColumnView
	{
		public GridView()
		{
			OptionsView = new GridOptionsView { View = this };
		}

		public GridOptionsView OptionsView { get; }

		/// <summary>When the horizontal scroll bar shows; the grid's columns fill its width where it never does.</summary>
		public DevExpress.XtraGrid.Views.Base.ScrollVisibility HorzScrollVisibility { get; set; }

		public GridOptionsCustomization OptionsCustomization { get; } = new GridOptionsCustomization();

		public GridOptionsSelection OptionsSelection { get; } = new GridOptionsSelection();

		public GridOptionsBehavior OptionsBehavior { get; } = new GridOptionsBehavior();

		public GridOptionsMenu OptionsMenu { get; } = new GridOptionsMenu();

		public GridOptionsNavigation OptionsNavigation { get; } = new GridOptionsNavigation();

		/// <summary>Raised before a cell's editor opens; a handler cancels to keep it closed.</summary>
		public event System.ComponentModel.CancelEventHandler ShowingEditor;

		public GridOptionsFind OptionsFind { get; } = new GridOptionsFind();

		/// <summary>The grid control's mouse and key events, as the view's.</summary>
		public event System.Windows.Forms.MouseEventHandler MouseUp;

		public event System.EventHandler DoubleClick;

		public event System.Windows.Forms.KeyEventHandler KeyDown;

		public event System.Windows.Forms.KeyEventHandler KeyUp;

		public event System.Windows.Forms.KeyPressEventHandler KeyPress;

		/// <summary>The caption of the view, kept (the stand-in shows no caption).</summary>
		public string ViewCaption { get; set; }

		/// <summary>Saves the value being edited in the focused cell to the data source.</summary>
		public void PostEditor()
		{
			GridControl?.PostComboEditor();
			GridControl?.EndEdit();
		}

		protected override void OnGridControlChanged(GridControl previous)
		{
			base.OnGridControlChanged(previous);
			GridControl current = GridControl;
			if (previous != null)
			{
				previous.MouseUp -= GridControl_MouseUp;
				previous.DoubleClick -= GridControl_DoubleClick;
				previous.KeyDown -= GridControl_KeyDown;
				previous.KeyUp -= GridControl_KeyUp;
				previous.CellMouseClick -= GridControl_CellMouseClick;
				previous.CellMouseEnter -= GridControl_CellMouseEnter;
				previous.CellMouseLeave -= GridControl_CellMouseLeave;
				previous.KeyPress -= GridControl_KeyPress;
				previous.MouseWheel -= GridControl_MouseWheel;
			}
			if (current != null)
			{
				current.MouseUp += GridControl_MouseUp;
				current.DoubleClick += GridControl_DoubleClick;
				current.KeyDown += GridControl_KeyDown;
				current.KeyUp += GridControl_KeyUp;
				current.CellMouseClick += GridControl_CellMouseClick;
				current.CellMouseEnter += GridControl_CellMouseEnter;
				current.CellMouseLeave += GridControl_CellMouseLeave;
				current.KeyPress += GridControl_KeyPress;
				current.MouseWheel += GridControl_MouseWheel;
			}
		}

		private void GridControl_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e) => MouseUp?.Invoke(this, e);

		private void GridControl_DoubleClick(object sender, System.EventArgs e) => DoubleClick?.Invoke(this, DevExpress.Utils.DXMouseEventArgs.GetMouseArgs(GridControl, e));

		private void GridControl_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) => KeyDown?.Invoke(this, e);

		private void GridControl_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e) => KeyUp?.Invoke(this, e);

		/// <summary>A click on a data row's cell is the row's (RowClick, RowCellClick), but for a cell of a button editor: that editor
		/// takes it, pressing the button under the pointer.</summary>
		private void GridControl_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
		{
			if (e.RowIndex < 0)
				return;
			GridColumn column = e.ColumnIndex >= 0 ? GridControl.Columns[e.ColumnIndex].Tag as GridColumn : null;
			if (column != null && GridControl.GetCellButtonEditor(e.RowIndex, column) is DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit editor)
			{
				Rectangle cell = GridControl.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, false);
				foreach (System.Collections.Generic.KeyValuePair<DevExpress.XtraEditors.Controls.EditorButton, Rectangle> button in GridControl.LayOutCellButtons(editor, new Rectangle(Point.Empty, cell.Size)))
					if (e.Button == MouseButtons.Left && button.Key.Enabled && button.Value.Contains(e.Location))
						editor.RaiseButtonClick(this, button.Key);
				return;
			}
			RaiseRowClick(column == null ? new RowClickEventArgs(e, e.RowIndex) : new RowCellClickEventArgs(e, e.RowIndex, column, GetRowCellValue(e.RowIndex, column)));
		}

		private void GridControl_CellMouseEnter(object sender, DataGridViewCellEventArgs e) => OnCellMouseEnter(new GridHitInfo { RowHandle = e.RowIndex, InRow = e.RowIndex >= 0 });

		private void GridControl_CellMouseLeave(object sender, DataGridViewCellEventArgs e) => OnCellMouseLeave(new GridHitInfo { RowHandle = e.RowIndex, InRow = e.RowIndex >= 0 });

		/// <summary>A click on a row; a handler may mark it handled.</summary>
		public event RowClickEventHandler RowClick;

		/// <summary>A click on a cell of a row; raised with RowClick for a data row's cell.</summary>
		public event RowCellClickEventHandler RowCellClick;

		/// <summary>Asked for each cell's editor, its column's unless a handler gives another.</summary>
		public event CustomRowCellEditEventHandler CustomRowCellEdit;

		/// <summary>The editor of a row's cell: its column's, or the one a CustomRowCellEdit handler gives.</summary>
		public DevExpress.XtraEditors.Repository.RepositoryItem GetRowCellRepositoryItem(int rowHandle, GridColumn column)
		{
			// (Asked as each cell is drawn: a view that no handler asks keeps its columns' editors without reading the cell.)
			if (CustomRowCellEdit == null)
				return column.ColumnEdit;
			CustomRowCellEditEventArgs e = new CustomRowCellEditEventArgs(rowHandle, column, column.ColumnEdit, GetRowCellValue(rowHandle, column));
			CustomRowCellEdit?.Invoke(this, e);
			return e.RepositoryItem;
		}

		/// <summary>Asked for each cell's look: a cell takes the colours the handlers give.</summary>
		public event RowCellStyleEventHandler RowCellStyle;

		internal void ApplyRowCellStyle(int rowHandle, GridColumn column, DataGridViewCellStyle style)
		{
			if (RowCellStyle == null)
				return;
			AppearanceObject appearance = new AppearanceObject();
			RowCellStyle(this, new RowCellStyleEventArgs(rowHandle, column, appearance));
			if (appearance.Options.UseForeColor)
				style.ForeColor = appearance.ForeColor;
			if (appearance.Options.UseBackColor)
				style.BackColor = appearance.BackColor;
		}

		/// <summary>Raises RowClick for a click on the row of a data row handle.</summary>
		public void RaiseRowClick(RowClickEventArgs e)
		{
			RowClick?.Invoke(this, e);
			if (e is RowCellClickEventArgs cellClick)
				RowCellClick?.Invoke(this, cellClick);
		}

		/// <summary>The mouse came over, or left, a cell of the view.</summary>
		protected virtual void OnCellMouseEnter(BaseHitInfo hitInfo)
		{
		}

		protected virtual void OnCellMouseLeave(BaseHitInfo hitInfo)
		{
		}

		/// <summary>The height of a row: the height it would have unless a derived view asks more.</summary>
		protected virtual int RaiseRowHeight(int rowHandle, int rowHeight) => rowHeight;

		/// <summary>The space between rows, in pixels.</summary>
		public int RowSeparatorHeight { get; set; }
		private void GridControl_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e) => KeyPress?.Invoke(this, e);

		/// <summary>Groups are not drawn here: every row shows.</summary>
		public void ExpandAllGroups()
		{
		}

		public void ClearColumnsFilter() => ActiveFilterString = string.Empty;



		public int GetFocusedDataSourceRowIndex() => GetDataSourceRowIndex(FocusedRowHandle);
		public GridOptionsClipboard OptionsClipboard { get; } = new GridOptionsClipboard();

		public GridOptionsHint OptionsHint { get; } = new GridOptionsHint();
		public GridOptionsDetail OptionsDetail { get; } = new GridOptionsDetail();

		public DrawFocusRectStyle FocusRectStyle { get; set; }

		public event PopupMenuShowingEventHandler PopupMenuShowing;

		/// <summary>Raises PopupMenuShowing; false where a handler kept the menu hidden.</summary>
		public bool RaisePopupMenuShowing(GridHitInfo hitInfo, Point screenPoint)
		{
			PopupMenuShowingEventArgs e = new PopupMenuShowingEventArgs(hitInfo, screenPoint);
			PopupMenuShowing?.Invoke(this, e);
			return e.Allow;
		}

		public int RowHeight { get; set; } = -1;

		public string GroupFormat { get; set; }

		public bool IsFindPanelVisible => false;

		internal override bool ShowColumnHeaders => OptionsView.ShowColumnHeaders;

		public override bool IsMultiSelect => OptionsSelection.MultiSelect;

		protected internal override string ViewName => "GridView";

		public new GridViewInfo ViewInfo => (GridViewInfo)base.ViewInfo;

		protected override BaseViewInfo CreateDefaultViewInfo() => new GridViewInfo(this);

		/// <summary>The row, and the cell's column, at a point of the grid control.</summary>
		public GridHitInfo CalcHitInfo(Point point) => FillHitInfo(new GridHitInfo(), point);

		protected T FillHitInfo<T>(T info, Point point) where T : GridHitInfo
		{
			if (GridControl == null)
				return info;
			DataGridView.HitTestInfo hit = GridControl.HitTest(point.X, point.Y);
			if (hit.RowIndex >= 0)
			{
				info.RowHandle = hit.RowIndex;
				info.HitPoint = point;
				info.InRow = true;
				if (hit.ColumnIndex >= 0)
				{
					info.InRowCell = true;
					info.Column = GridControl.Columns[hit.ColumnIndex].Tag as GridColumn;
				}
			}
			return info;
		}

		/// <summary>The height the rows need within the bounds: headers plus all rows, at most the bounds' height.</summary>
		protected int CalcRealViewHeight(Rectangle bounds, bool sizeByBounds)
		{
			if (GridControl == null)
				return bounds.Height;
			int height = (OptionsView.ShowColumnHeaders ? GridControl.ColumnHeadersHeight : 0) + 2;
			foreach (DataGridViewRow row in GridControl.Rows)
				height += row.Height;
			return sizeByBounds ? System.Math.Min(height, bounds.Height) : height;
		}

		/// <summary>The image list the column headers take their ImageIndex from.</summary>
		public object Images { get; set; }

		/// <summary>How many rows BestFitColumns measures; -1 for all.</summary>
		public int BestFitMaxRowCount { get; set; } = -1;

		/// <summary>Sets each column to the width its caption and its rows' texts need; a grid that shows the rows takes the widths at once.</summary>
		public virtual void BestFitColumns()
		{
			foreach (DevExpress.XtraGrid.Columns.GridColumn column in Columns)
				column.BestFit();
		}

		/// <summary>Raised for handlers that draw over a group row; the DataGridView draws the rows itself.</summary>
		public event DevExpress.XtraGrid.Views.Base.RowObjectCustomDrawEventHandler CustomDrawGroupRow;

		protected override DevExpress.XtraEditors.Filtering.FilterColumnCollection CreateFilterColumnCollection()
		{
			return new DevExpress.XtraGrid.FilterEditor.ViewFilterColumnCollection(this);
		}

		/// <summary>The appearances the view paints with now.</summary>
		public DevExpress.XtraGrid.Views.Base.ViewInfo.ViewAppearances PaintAppearance => GetViewInfo().PaintAppearance;

		/// <summary>Whether the focused row is the view's last.</summary>
		public bool IsLastRow
		{
			get { return FocusedRowHandle == RowCount - 1; }
		}

		/// <summary>Whether the focused row is the view's first.</summary>
		public bool IsFirstRow
		{
			get { return FocusedRowHandle == 0; }
		}

		/// <summary>The editor of the cell being edited; the stand-in's cells are edited by the grid itself, so none.</summary>
		public DevExpress.XtraEditors.BaseEdit ActiveEditor
		{
			get { return null; }
		}

		/// <summary>Whether ActiveFilterString applies.</summary>
		public bool ActiveFilterEnabled { get; set; } = true;
	}
}

namespace DevExpress.XtraGrid.Views.BandedGrid
{
	using DevExpress.XtraGrid.Views.Grid;

	public class BandedGridHitInfo : GridHitInfo
	{
		public new BandedGridColumn Column
		{
			get { return base.Column as BandedGridColumn; }
			set { base.Column = value; }
		}
	}

	public class BandedGridView : GridView
	{
		public BandedGridView()
		{
			Columns = new BandedGridColumnCollection(base.Columns);
		}

		protected internal override string ViewName => "BandedGridView";

		public GridBandCollection Bands { get; } = new GridBandCollection();

		public new BandedGridColumnCollection Columns { get; }

		public new BandedGridHitInfo CalcHitInfo(Point point) => FillHitInfo(new BandedGridHitInfo(), point);
	}

	public class AdvBandedGridView : BandedGridView
	{
		protected internal override string ViewName => "AdvBandedGridView";
	}
}
