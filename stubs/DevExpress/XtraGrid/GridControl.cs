// Stand-in for DevExpress.XtraGrid.GridControl (DevExpress WinForms is not served): a DataGridView showing the rows of
// its DataSource through its MainView; the view's columns become the DataGridView's columns (all public properties of
// the row type when the view has none; a flag is a check box), and the view's painter draws over the rows. A view that
// draws its rows itself (ItemsView) gets no cells.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Registrator;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base.ViewInfo;

namespace DevExpress.XtraGrid
{
	public class GridControl : DevExpress.XtraEditors.Container.EditorContainer, DevExpress.XtraEditors.Filtering.IFilteredComponent
	{
		public const int InvalidRowHandle = int.MinValue;
		public const int NewItemRowHandle = int.MinValue + 1;
		public const int AutoFilterRowHandle = int.MinValue + 2;

		private BaseView mainView;
		private object dataSource;
		private InfoCollection availableViews;

		public GridControl()
		{
			ViewCollection = new ViewCollection(this);
			AutoGenerateColumns = false;
			AllowUserToAddRows = false;
			AllowUserToDeleteRows = false;
			ReadOnly = true;
			RowHeadersVisible = false;
			SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			BackgroundColor = System.Drawing.SystemColors.Window;
		}


		public ViewCollection ViewCollection { get; }

		/// <summary>The record navigator under the grid: the stand-in shows none; its settings are kept.</summary>
		public ControlNavigator EmbeddedNavigator { get; } = new ControlNavigator();

		public BaseView FocusedView => mainView;

		/// <summary>True while the control is being disposed.</summary>
		public bool GridDisposing { get; private set; }

		public ToolTipController ToolTipController { get; set; } = new ToolTipController();

		public bool UseDisabledStatePainter { get; set; } = true;

		/// <summary>The registrators of the view kinds, by view name.</summary>
		public InfoCollection AvailableViews
		{
			get
			{
				if (availableViews == null)
				{
					availableViews = new InfoCollection();
					RegisterAvailableViewsCore(availableViews);
				}
				return availableViews;
			}
		}

		protected virtual void RegisterAvailableViewsCore(InfoCollection collection)
		{
			collection.Add(new GridInfoRegistrator());
			collection.Add(new AdvBandedGridInfoRegistrator());
			collection.Add(new WinExplorerViewInfoRegistrator());
		}

		public BaseView MainView
		{
			get { return mainView; }
			set
			{
				if (mainView == value)
					return;
				mainView = value;
				if (mainView != null)
				{
					mainView.GridControl = this;
					mainView.DataController.ListSource = ListSource;
				}
				BindRows();
			}
		}

		public BaseView DefaultView => mainView;

		/// <summary>The rows: a list, a list source, or any sequence (copied into a list).</summary>
		public new object DataSource
		{
			get { return dataSource; }
			set
			{
				dataSource = value;
				binding++;
				try
				{
					OnDataSourceChanged();
					DataSourceChanged?.Invoke(this, System.EventArgs.Empty);
				}
				finally
				{
					binding--;
				}
			}
		}

		private int binding;

		/// <summary>Whether the grid is binding its rows (and telling of a new data source): none of them is drawn before it is done.</summary>
		internal bool IsBinding => binding > 0;

		public IList ListSource { get; private set; }

		/// <summary>Whether a search control's find text filters the rows of a plain list too (its client).</summary>
		internal bool FindsInList { get; set; }

		protected virtual void OnDataSourceChanged()
		{
			if (ListSource is IBindingList observed)
				observed.ListChanged -= OnListSourceChanged;
			ListSource = ToList(dataSource);
			// A search control's plain list shows the rows its view's find text finds (a data table's view filters its own rows).
			if (FindsInList && ListSource != null && !(ListSource is IBindingList) && mainView is ColumnView view && !string.IsNullOrEmpty(view.FindFilterText))
			{
				IList found = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(ListBindingHelper.GetListItemType(ListSource)));
				foreach (object row in ListSource.Cast<object>().Where(view.ShowsFoundRow))
					found.Add(row);
				ListSource = found;
			}
			if (ListSource is IBindingList changing)
				changing.ListChanged += OnListSourceChanged;
			if (mainView != null)
				mainView.DataController.ListSource = ListSource;
			BindRows();
		}

		/// <summary>
		/// A bound list's rows follow it; one that was empty when bound (no rows to bind then) is bound once it has rows, before
		/// the list's later listeners look at the grid.
		/// </summary>
		private void OnListSourceChanged(object sender, ListChangedEventArgs e)
		{
			if (base.DataSource == null && ListSource.Count > 0)
				BindRows();
		}

		/// <summary>Scrolls the row to the top. Mono's grid only keeps FirstDisplayedScrollingRowIndex: it draws from the row that its
		/// scroll bar's offset, counted over the rows shown, comes to when it is resized.</summary>
		internal void ScrollToRow(int rowIndex)
		{
			VerticalScrollBar.Value = System.Math.Min(VerticalScrollBar.Maximum, Rows.Cast<DataGridViewRow>().Take(rowIndex).Where(row => row.Visible).Sum(row => row.Height));
			OnResize(System.EventArgs.Empty);
		}

		/// <summary>Scrolls sideways as little as shows the column whole (as much of it as fits), where the grid shows it. Mono's grid
		/// scrolls to a current cell short of it and draws from the start of a column: the scroll bar is set to the start of the first
		/// column to show, and the grid takes its offset on the resize.</summary>
		internal void ScrollToColumn(GridColumn column)
		{
			DataGridViewColumn shown = Columns.Cast<DataGridViewColumn>().FirstOrDefault(c => c.Tag == column && c.Visible);
			if (shown == null || shown.Frozen || !HorizontalScrollBar.Visible)
				return;
			List<DataGridViewColumn> scrolling = Columns.Cast<DataGridViewColumn>().Where(c => c.Visible && !c.Frozen).OrderBy(c => c.DisplayIndex).ToList();
			int right = scrolling.TakeWhile(c => c != shown).Sum(c => c.Width) + shown.Width;
			int value = HorizontalScrollBar.Value;
			// The first column to show: the column itself where it lies left of the view, else the first one from which it fits.
			int start = 0;
			foreach (DataGridViewColumn first in scrolling)
			{
				if (start >= value && right - start <= HorizontalScrollBar.LargeChange || first == shown)
					break;
				start += first.Width;
			}
			if (start == value)
				return;
			HorizontalScrollBar.Value = System.Math.Min(start, HorizontalScrollBar.Maximum);
			OnResize(System.EventArgs.Empty);
		}

		/// <summary>Whether the grid or the cell editor in it has the focus.</summary>
		public bool IsFocused => ContainsFocus;

		/// <summary>Another DataSource was set, its rows bound.</summary>
		public new event System.EventHandler DataSourceChanged;

		/// <summary>Shows the list again after the source's items changed.</summary>
		public void RefreshDataSource()
		{
			OnDataSourceChanged();
		}

		private static IList ToList(object source)
		{
			switch (source)
			{
				case null:
					return null;
				case IListSource listSource:
					return listSource.GetList();
				case IList list:
					return list;
				case IEnumerable sequence:
					return sequence.Cast<object>().ToList();
				default:
					return new[] { source };
			}
		}

		internal void BindRows()
		{
			binding++;
			try
			{
				BindRowsCore();
			}
			finally
			{
				binding--;
			}
		}

		private void BindRowsCore()
		{
			// A grid scrolled sideways goes back to its first column first: Mono's grid keeps the index of the column it was
			// scrolled to (it reads that column of the columns bound next), and only its resize takes the scroll bar's offset anew.
			if (HorizontalScrollBar.Value > 0)
			{
				HorizontalScrollBar.Value = 0;
				OnResize(System.EventArgs.Empty);
			}
			Columns.Clear();
			base.DataSource = null;
			if (mainView is ColumnView view && view.ShowsCells)
			{
				if (view.Columns.Count == 0 && ListSource != null)
					view.PopulateColumns(ListSource);
				PropertyDescriptorCollection properties = ListSource == null ? null : ListBindingHelper.GetListItemProperties(ListSource);
				foreach (GridColumn column in view.Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex < 0 ? int.MaxValue : c.VisibleIndex))
				{
					// An image combo box whose items have texts shows the texts (the images by number are blank), one without texts its images;
					// a flag, or a value a check editor shows as its box alone (not beside a text), shows as a check box.
					DataGridViewColumn gridColumn = column.UnboundDataType == typeof(System.Drawing.Image) || column.ColumnEdit is RepositoryItemImageComboBox images && images.Items.All(item => string.IsNullOrEmpty(item.Description)) ? new DataGridViewImageColumn { DefaultCellStyle = { NullValue = null } }
						: column.ColumnEdit is RepositoryItemCheckEdit box && box.GlyphAlignment != HorzAlignment.Near ? new DataGridViewCheckBoxColumn { ThreeState = true }
						: column.FieldName != null && (properties?.Find(column.FieldName, false)?.PropertyType ?? column.ColumnType) == typeof(bool) ? new DataGridViewCheckBoxColumn() : (DataGridViewColumn)new DataGridViewTextBoxColumn();
					gridColumn.Name = column.Name ?? column.FieldName;
					// (A check editor's box is drawn from the cell's own value: its cells hold the state that the editor gives.)
					gridColumn.DataPropertyName = gridColumn is DataGridViewCheckBoxColumn && column.ColumnEdit is RepositoryItemCheckEdit ? null : column.FieldName;
					gridColumn.HeaderText = column.HeaderText;
					if (column.AppearanceCell.TextOptions.WordWrap == DevExpress.Utils.WordWrap.Wrap && (mainView as GridView)?.OptionsView.RowAutoHeight == true)
						gridColumn.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
					// A view whose columns fit its width shares the width left among them as their widths weigh (a fixed one keeps its own);
					// in one whose columns keep their widths, its AutoFillColumn takes the width the others leave.
					if ((mainView as GridView)?.OptionsView.ColumnAutoWidth == true && !column.OptionsColumn.FixedWidth || column == (mainView as GridView)?.AutoFillColumn)
						gridColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
					SetWidth(gridColumn, column);
					gridColumn.Tag = column;
					Columns.Add(gridColumn);
				}
				ColumnHeadersVisible = view.ShowColumnHeaders;
			}
			// A binding list is bound even when empty: the rows added to it later show as they come.
			if (ListSource != null && (ListSource.Count > 0 || ListSource is IBindingList) && (mainView as ColumnView)?.ShowsCells != false)
				base.DataSource = ListSource;
			mainView?.VisualClientNotifyDataRefreshInternal();
			Invalidate();
		}

		/// <summary>The column, where the grid shows it, takes its width; the columns that fill the grid are laid out again.</summary>
		internal void ApplyColumnWidth(GridColumn column)
		{
			DataGridViewColumn gridColumn = Columns.Cast<DataGridViewColumn>().FirstOrDefault(c => c.Tag == column);
			if (gridColumn == null)
				return;
			SetWidth(gridColumn, column);
			PerformLayout();
		}

		/// <summary>A shown column takes its view column's width, no less than its MinWidth; one that fills the grid's width is made
		/// no narrower than that width and weighs as it (the weights are tenths: the grid takes no more than 65535 in all).</summary>
		private static void SetWidth(DataGridViewColumn gridColumn, GridColumn column)
		{
			int width = System.Math.Max(System.Math.Max(column.Width, column.MinWidth), 5);
			if (gridColumn.AutoSizeMode == DataGridViewAutoSizeColumnMode.Fill)
			{
				gridColumn.MinimumWidth = width;
				gridColumn.FillWeight = width / 10f;
			}
			gridColumn.Width = System.Math.Max(width, gridColumn.MinimumWidth);
		}

		/// <summary>A cell of no property of its row (a dictionary row's) holds the value its view gives, a check editor's cell the
		/// state that the editor gives that value.</summary>
		protected override void OnCellValueNeeded(DataGridViewCellValueEventArgs e)
		{
			if (Columns[e.ColumnIndex].Tag is GridColumn column && mainView is ColumnView view)
				e.Value = Columns[e.ColumnIndex] is DataGridViewCheckBoxColumn && column.ColumnEdit is RepositoryItemCheckEdit check ? check.GetCheckState(view.GetRowCellValue(e.RowIndex, column)) : view.GetRowCellValue(e.RowIndex, column);
			base.OnCellValueNeeded(e);
		}

		/// <summary>The cells of unbound columns show the values their view gives; an image combo box's cells show its items' images
		/// or texts (an item of a number stands for the enumeration's member of that number), other text cells of a column with an
		/// editor the editor's text. A text cell's text is the one the view's CustomColumnDisplayText handlers leave.</summary>
		protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
		{
			object cellValue = e.Value;
			if (Columns[e.ColumnIndex].Tag is GridColumn imageColumn && imageColumn.ColumnEdit is RepositoryItemImageComboBox combo)
			{
				object value = e.Value is System.Enum ? System.Convert.ToInt32(e.Value) : e.Value;
				DevExpress.XtraEditors.Controls.ImageComboBoxItem item = combo.Items.FirstOrDefault(i => Equals(i.Value, e.Value) || Equals(i.Value, value));
				int index = item?.ImageIndex ?? -1;
				ImageList images = combo.SmallImages as ImageList;
				if (Columns[e.ColumnIndex] is DataGridViewImageColumn)
					e.Value = images != null && index >= 0 && index < images.Images.Count ? images.Images[index] : null;
				else if (item != null)
					e.Value = combo.AllowHtmlDraw == DefaultBoolean.True ? HtmlText(item.Description) : item.Description;
				e.FormattingApplied = true;
			}
			if (Columns[e.ColumnIndex].Tag is GridColumn column && column.UnboundDataType != null && mainView is ColumnView view && ListSource != null && e.RowIndex >= 0 && e.RowIndex < ListSource.Count)
			{
				e.Value = cellValue = view.GetUnboundValue(column, e.RowIndex, ListSource[e.RowIndex]);
				e.FormattingApplied = true;
			}
			if (Columns[e.ColumnIndex] is DataGridViewTextBoxColumn && Columns[e.ColumnIndex].Tag is GridColumn editedColumn && editedColumn.ColumnEdit != null && !(editedColumn.ColumnEdit is RepositoryItemImageComboBox))
			{
				e.Value = editedColumn.ColumnEdit.GetDisplayText(e.Value);
				e.FormattingApplied = true;
			}
			if (Columns[e.ColumnIndex] is DataGridViewTextBoxColumn && Columns[e.ColumnIndex].Tag is GridColumn textColumn && mainView is ColumnView textView && e.RowIndex >= 0)
			{
				string text = System.Convert.ToString(e.Value);
				string shown = textView.RaiseCustomColumnDisplayText(e.RowIndex, textColumn, cellValue, text);
				if (shown != text)
				{
					e.Value = shown;
					e.FormattingApplied = true;
				}
			}
			if (e.RowIndex >= 0 && Columns[e.ColumnIndex].Tag is GridColumn styledColumn)
				(mainView as GridView)?.ApplyRowCellStyle(e.RowIndex, styledColumn, e.CellStyle);
			base.OnCellFormatting(e);
		}

		/// <summary>A row whose view sizes rows to their text (RowAutoHeight) takes the height its wrapping cells' text needs.</summary>
		protected override void OnRowPrePaint(DataGridViewRowPrePaintEventArgs e)
		{
			base.OnRowPrePaint(e);
			int height = RowTemplate.Height;
			List<DataGridViewColumn> wrappingColumns = Columns.Cast<DataGridViewColumn>().Where(c => c.Visible && c.DefaultCellStyle.WrapMode == DataGridViewTriState.True).ToList();
			foreach (DataGridViewColumn wrapping in wrappingColumns)
				height = System.Math.Max(height, TextRenderer.MeasureText(Convert.ToString(Rows[e.RowIndex].Cells[wrapping.Index].FormattedValue), Font, new System.Drawing.Size(wrapping.Width - 4, 0), TextFormatFlags.WordBreak).Height + 6);
			// A row grown for a narrower column goes back down as its text needs less (to the template's height too).
			if (wrappingColumns.Count > 0 && Rows[e.RowIndex].Height != height)
				Rows[e.RowIndex].Height = height;
		}

		/// <summary>A data cell is drawn by its view's CustomDrawCell handlers, where there are any (ColumnView.DrawCell); a
		/// wrapping cell's text is drawn in lines (Mono's grid draws it in one).</summary>
		protected override void OnCellPainting(DataGridViewCellPaintingEventArgs e)
		{
			base.OnCellPainting(e);
			if (!e.Handled && e.RowIndex >= 0 && e.CellStyle.WrapMode == DataGridViewTriState.True && e.FormattedValue is string text)
			{
				e.Paint(e.ClipBounds, DataGridViewPaintParts.All & ~DataGridViewPaintParts.ContentForeground);
				bool selected = (e.State & DataGridViewElementStates.Selected) != 0;
				TextRenderer.DrawText(e.Graphics, text, e.CellStyle.Font, System.Drawing.Rectangle.Inflate(e.CellBounds, -2, -2), selected ? e.CellStyle.SelectionForeColor : e.CellStyle.ForeColor, TextFormatFlags.WordBreak | TextFormatFlags.VerticalCenter);
				e.Handled = true;
			}
			if (!e.Handled && e.RowIndex >= 0 && e.ColumnIndex >= 0 && Columns[e.ColumnIndex].Tag is GridColumn column && mainView is ColumnView view)
				view.DrawCell(e, column);
			if (e.RowIndex >= 0 && e.ColumnIndex >= 0 && Columns[e.ColumnIndex].Tag is GridColumn buttonColumn && GetCellButtonEditor(e.RowIndex, buttonColumn) is RepositoryItemButtonEdit editor)
			{
				if (!e.Handled)
					e.Paint(e.ClipBounds, DataGridViewPaintParts.All);
				foreach (KeyValuePair<DevExpress.XtraEditors.Controls.EditorButton, System.Drawing.Rectangle> button in LayOutCellButtons(editor, e.CellBounds))
				{
					System.Drawing.Rectangle bounds = button.Value;
					ControlPaint.DrawButton(e.Graphics, bounds, button.Key.Enabled ? ButtonState.Normal : ButtonState.Inactive);
					if (button.Key.Image != null)
						e.Graphics.DrawImage(button.Key.Image, bounds.X + (bounds.Width - button.Key.Image.Width) / 2, bounds.Y + (bounds.Height - button.Key.Image.Height) / 2, button.Key.Image.Width, button.Key.Image.Height);
					else
						TextRenderer.DrawText(e.Graphics, string.IsNullOrEmpty(button.Key.Caption) ? "..." : button.Key.Caption, Font, bounds, ForeColor);
				}
				e.Handled = true;
			}
		}

		/// <summary>The button editor (a plain one: the editors derived from it open their own) that a row's cell has, if any.</summary>
		internal RepositoryItemButtonEdit GetCellButtonEditor(int rowIndex, GridColumn column)
		{
			RepositoryItem editor = (mainView as GridView)?.GetRowCellRepositoryItem(rowIndex, column);
			return editor?.GetType() == typeof(RepositoryItemButtonEdit) ? (RepositoryItemButtonEdit)editor : null;
		}

		/// <summary>The places of a button editor's shown buttons in a cell: side by side at its right, sharing the cell where it
		/// hides its text.</summary>
		internal static List<KeyValuePair<DevExpress.XtraEditors.Controls.EditorButton, System.Drawing.Rectangle>> LayOutCellButtons(RepositoryItemButtonEdit editor, System.Drawing.Rectangle cell)
		{
			List<DevExpress.XtraEditors.Controls.EditorButton> shown = editor.Buttons.Where(b => b.Visible).ToList();
			int width = editor.TextEditStyle == DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor && shown.Count > 0 ? cell.Width / shown.Count : System.Math.Min(cell.Width, cell.Height);
			return shown.Select((b, i) => new KeyValuePair<DevExpress.XtraEditors.Controls.EditorButton, System.Drawing.Rectangle>(b, new System.Drawing.Rectangle(cell.Right - (shown.Count - i) * width, cell.Y, width, cell.Height - 1))).ToList();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			try
			{
				base.OnPaint(e);
			}
			catch (ArgumentOutOfRangeException)
			{
				// Mono's DataGridView may paint once with the row or column list of before a rebinding (its scroll
				// position past the rows left); the next paint has the new lists.
				Invalidate();
				return;
			}
			if (mainView != null)
			{
				BaseViewInfo viewInfo = mainView.GetViewInfo();
				mainView.GetPainter().Draw(new ViewDrawArgs(new GraphicsCache(e.Graphics), viewInfo, ClientRectangle));
			}
		}

		/// <summary>Mono's grid lays out no docked child (the assistant's empty chat panel, docked to fill, kept its first size): the
		/// layout engine places them.</summary>
		protected override void OnLayout(LayoutEventArgs levent)
		{
			base.OnLayout(levent);
			LayoutEngine.Layout(this, levent);
		}

		/// <summary>The grid got the focus (a click, a tab or its view's Focus): its view tells of it.</summary>
		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			(mainView as GridView)?.RaiseGotFocus();
		}

		/// <summary>Enter out of an edit moves no row, as in the view (its KeyDown handlers have had it).</summary>
		protected override bool ProcessDataGridViewKey(KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter && !IsCurrentCellInEditMode)
				return true;
			return base.ProcessDataGridViewKey(e);
		}

		/// <summary>A click in the grid focuses it (Mono's grid takes no focus from a click in a window that isn't active, such
		/// as a popup).</summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (!Focused)
				Focus();
			base.OnMouseDown(e);
		}

		/// <summary>A right click asks the view's PopupMenuShowing handlers for the menu of the point.</summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (e.Button == MouseButtons.Right && mainView is GridView view)
				view.RaisePopupMenuShowing(view.CalcHitInfo(e.Location), PointToScreen(e.Location));
		}

		/// <summary>
		/// A left click on a flag's check box that no handler of the grid answered toggles the flag through the view, as the
		/// check editor does in place (where the view, the column and the ShowingEditor handlers let the cell be edited).
		/// </summary>
		protected override void OnCellMouseClick(DataGridViewCellMouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left && e.RowIndex >= 0 && e.ColumnIndex >= 0 && Columns[e.ColumnIndex] is DataGridViewTextBoxColumn && Columns[e.ColumnIndex].Tag is GridColumn comboColumn && comboColumn.ColumnEdit is RepositoryItemImageComboBox)
			{
				base.OnCellMouseClick(e);
				ShowComboEditor(e.RowIndex, e.ColumnIndex, comboColumn);
				return;
			}
			if (e.Button == MouseButtons.Left && e.RowIndex >= 0 && e.ColumnIndex >= 0 && Columns[e.ColumnIndex].Tag is GridColumn ownColumn && ownColumn.ColumnEdit is RepositoryItemComboBox own
				&& !(own is RepositoryItemImageComboBox) && own.ShowDropDown == DevExpress.XtraEditors.Controls.ShowDropDown.SingleClick && typeof(DevExpress.XtraEditors.ComboBoxEdit).IsAssignableFrom(own.EditorType ?? typeof(object)))
			{
				base.OnCellMouseClick(e);
				ShowOwnComboEditor(e.RowIndex, e.ColumnIndex, ownColumn, own);
				return;
			}
			// (Only a view that opens its editors on a click edits text in place: the others keep their cells as they were.)
			EditorShowMode? showMode = (mainView as GridView)?.OptionsBehavior.EditorShowMode;
			if (e.Button == MouseButtons.Left && e.RowIndex >= 0 && e.ColumnIndex >= 0 && Columns[e.ColumnIndex] is DataGridViewTextBoxColumn && Columns[e.ColumnIndex].Tag is GridColumn textColumn && textColumn.ColumnEdit == null
				&& (showMode == EditorShowMode.Click || showMode == EditorShowMode.MouseDown || showMode == EditorShowMode.MouseUp))
			{
				base.OnCellMouseClick(e);
				ShowTextEditor(e.RowIndex, e.ColumnIndex, textColumn);
				return;
			}
			GridColumn column = e.Button == MouseButtons.Left && e.RowIndex >= 0 && e.ColumnIndex >= 0 && Columns[e.ColumnIndex] is DataGridViewCheckBoxColumn ? Columns[e.ColumnIndex].Tag as GridColumn : null;
			GridView view = mainView as GridView;
			object before = column == null || view == null ? null : view.GetRowCellValue(e.RowIndex, column);
			RepositoryItemCheckEdit check = before != null && !(before is bool) ? column.ColumnEdit as RepositoryItemCheckEdit : null;
			CheckState? stateBefore = check?.GetCheckState(before);
			base.OnCellMouseClick(e);
			// (A cell holding an object that its editor checks: the editor toggles it, its column's handlers hearing it.)
			if (check != null && check.GetCheckState(before) == stateBefore && view.OptionsBehavior.Editable && !view.OptionsBehavior.ReadOnly && column.OptionsColumn.AllowEdit)
			{
				view.FocusedRowHandle = e.RowIndex;
				view.FocusedColumn = column;
				if (view.RaiseShowingEditor() && check.CreateEditor() is DevExpress.XtraEditors.BaseCheckEdit editor)
				{
					using (editor)
					{
						editor.EditValue = before;
						// (An editor that the value makes read-only keeps it.)
						if (!editor.Properties.ReadOnly)
						{
							editor.Properties.Assign(check);
							if (!editor.Properties.ReadOnly)
								editor.Toggle();
						}
					}
					InvalidateCell(e.ColumnIndex, e.RowIndex);
				}
				return;
			}
			if (!(before is bool flag) || !Equals(view.GetRowCellValue(e.RowIndex, column), before) || !view.OptionsBehavior.Editable || view.OptionsBehavior.ReadOnly || !column.OptionsColumn.AllowEdit)
				return;
			view.FocusedRowHandle = e.RowIndex;
			view.FocusedColumn = column;
			if (view.RaiseShowingEditor())
				view.SetRowCellValue(e.RowIndex, column, !flag);
		}

		/// <summary>The text of a caption that holds HTML tags ("<<" stands for "<"), as it is drawn.</summary>
		internal static string HtmlText(string text)
		{
			return text == null ? null : System.Text.RegularExpressions.Regex.Replace(text.Replace("<<", "\u0001"), "<[^<>]*>", string.Empty).Replace("\u0001", "<");
		}

		private DevExpress.XtraEditors.ComboBoxEdit comboEditor;
		private int comboRow;
		private GridColumn comboEditorColumn;

		/// <summary>
		/// Opens a combo box over a cell of a column edited by an image combo box (where the view, the column and the
		/// ShowingEditor handlers let it be edited), as the grid's in-place editor: it has the column's items and handlers, tells the column's
		/// settings it is entered and asks their QueryPopUp handlers (either may fill its items anew) before it drops its list down; a
		/// double-click on it raises the settings' DoubleClick; the value chosen goes to the cell once the handlers of the change ran
		/// (or as they post it, or close the editor), and the box closes.
		/// </summary>
		private void ShowComboEditor(int rowIndex, int columnIndex, GridColumn column)
		{
			GridView view = mainView as GridView;
			if (!BeginComboEdit(view, rowIndex, column))
				return;
			RepositoryItemImageComboBox settings = (RepositoryItemImageComboBox)column.ColumnEdit;
			DevExpress.XtraEditors.ImageComboBoxEdit editor = new DevExpress.XtraEditors.ImageComboBoxEdit();
			editor.Properties.Items.AddRange(settings.Items.ToArray());
			editor.Properties.AllowHtmlDraw = settings.AllowHtmlDraw;
			((DevExpress.XtraEditors.ComboBoxEdit)editor).Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			PlaceComboEditor(editor, view, rowIndex, columnIndex, column);
			settings.RaiseEnter(editor);
			// (A handler that fills the items as a combo box's fills the one list they are in DevExpress.)
			DevExpress.XtraEditors.Controls.ComboBoxItemCollection filled = ((DevExpress.XtraEditors.ComboBoxEdit)editor).Properties.Items;
			if (filled.Count > 0)
			{
				editor.Properties.Items.Clear();
				editor.Properties.Items.AddRange(filled.OfType<DevExpress.XtraEditors.Controls.ImageComboBoxItem>().ToArray());
				filled.Clear();
			}
			// (The column's settings may fill the items for the cell anew, or refuse the list, before it drops down.)
			bool popUp = settings.RaiseQueryPopUp(editor);
			editor.RefreshItems();
			editor.EditValue = editor.EditValue;
			RepositoryItem editorSettings = ((DevExpress.XtraEditors.BaseEdit)editor).Properties;
			editorSettings.Assign(settings);
			editorSettings.EditValueChanged += (sender, e) =>
			{
				PostComboEditor();
				BeginInvoke((Action)CloseComboEditor);
			};
			editor.ComboBox.DropDownClosed += (sender, e) => BeginInvoke((Action)CloseComboEditor);
			editor.Focus();
			// (A second click on the box within the double-click time of the click that opened it double-clicks the editor.)
			int opened = Environment.TickCount;
			editor.ComboBox.MouseDown += (sender, e) =>
			{
				if (e.Button != MouseButtons.Left || e.Clicks < 2 && Environment.TickCount - opened > SystemInformation.DoubleClickTime)
					return;
				editor.ComboBox.DroppedDown = false;
				settings.RaiseDoubleClick(editor);
			};
			if (popUp)
				editor.ComboBox.DroppedDown = true;
		}

		/// <summary>
		/// Opens the combo box editor a column's settings register (a program's own, which fills its list as it drops down)
		/// over a cell, where the view, the column and the ShowingEditor handlers let it be edited: it takes the column's
		/// handlers and the cell's value and drops its list down; once a value is chosen (its handlers write it) or the list
		/// closes, it closes and the row is drawn anew.
		/// </summary>
		private void ShowOwnComboEditor(int rowIndex, int columnIndex, GridColumn column, RepositoryItemComboBox settings)
		{
			GridView view = mainView as GridView;
			if (!BeginComboEdit(view, rowIndex, column))
				return;
			DevExpress.XtraEditors.ComboBoxEdit editor = (DevExpress.XtraEditors.ComboBoxEdit)Activator.CreateInstance(settings.EditorType, true);
			editor.Properties.Assign(settings);
			editor.Properties.TextEditStyle = settings.TextEditStyle;
			PlaceComboEditor(editor, view, rowIndex, columnIndex, column);
			editor.Properties.EditValueChanged += (sender, e) => BeginInvoke((Action)(() =>
			{
				CloseComboEditor();
				view.RefreshRow(rowIndex);
			}));
			editor.ComboBox.DropDownClosed += (sender, e) => BeginInvoke((Action)CloseComboEditor);
			editor.Focus();
			editor.ComboBox.DroppedDown = true;
		}

		/// <summary>Whether the view, the column and the ShowingEditor handlers let the cell be edited; the cell is focused and an
		/// in-place combo box open before is closed.</summary>
		private bool BeginComboEdit(GridView view, int rowIndex, GridColumn column)
		{
			if (view == null || !view.OptionsBehavior.Editable || view.OptionsBehavior.ReadOnly || !column.OptionsColumn.AllowEdit)
				return false;
			view.FocusedRowHandle = rowIndex;
			view.FocusedColumn = column;
			if (!view.RaiseShowingEditor())
				return false;
			CloseComboEditor();
			return true;
		}

		/// <summary>Shows the combo box over the cell as the grid's in-place editor, holding the cell's value.</summary>
		private void PlaceComboEditor(DevExpress.XtraEditors.ComboBoxEdit editor, GridView view, int rowIndex, int columnIndex, GridColumn column)
		{
			editor.EditValue = view.GetRowCellValue(rowIndex, column);
			comboEditor = editor;
			comboRow = rowIndex;
			comboEditorColumn = column;
			editor.Bounds = GetCellDisplayRectangle(columnIndex, rowIndex, false);
			Controls.Add(editor);
		}

		/// <summary>Writes the in-place combo box's value to its cell.</summary>
		internal void PostComboEditor()
		{
			if (comboEditor != null && mainView is ColumnView view && !Equals(view.GetRowCellValue(comboRow, comboEditorColumn), comboEditor.EditValue))
				view.SetRowCellValue(comboRow, comboEditorColumn, comboEditor.EditValue);
		}

		private void CloseComboEditor()
		{
			if (comboEditor == null)
				return;
			DevExpress.XtraEditors.ComboBoxEdit editor = comboEditor;
			comboEditor = null;
			Controls.Remove(editor);
			editor.Dispose();
			Focus();
		}

		private TextBox textEditor;
		private int textRow;
		private GridColumn textEditorColumn;

		/// <summary>
		/// Opens a text box over a cell of a row's writable text field (where the view, the column and the ShowingEditor
		/// handlers let it be edited), as the grid's in-place text editor: Enter, or leaving the box, writes its text to the
		/// cell through the view; Escape closes it unchanged.
		/// </summary>
		private void ShowTextEditor(int rowIndex, int columnIndex, GridColumn column)
		{
			GridView view = mainView as GridView;
			object row = view?.GetRow(rowIndex);
			PropertyDescriptor property = row == null ? null : TypeDescriptor.GetProperties(row)[column.FieldName];
			if (property == null || property.IsReadOnly || property.PropertyType != typeof(string) || !view.OptionsBehavior.Editable || view.OptionsBehavior.ReadOnly || !column.OptionsColumn.AllowEdit)
				return;
			view.FocusedRowHandle = rowIndex;
			view.FocusedColumn = column;
			if (!view.RaiseShowingEditor())
				return;
			CloseTextEditor();
			TextBox editor = new CellTextBox { Text = (string)property.GetValue(row), Bounds = GetCellDisplayRectangle(columnIndex, rowIndex, false) };
			textEditor = editor;
			textRow = rowIndex;
			textEditorColumn = column;
			editor.KeyDown += (sender, e) =>
			{
				if (e.KeyCode != Keys.Enter && e.KeyCode != Keys.Escape)
					return;
				e.SuppressKeyPress = true;
				if (e.KeyCode == Keys.Enter)
					PostTextEditor();
				CloseTextEditor();
			};
			editor.Leave += (sender, e) =>
			{
				PostTextEditor();
				BeginInvoke((Action)CloseTextEditor);
			};
			Controls.Add(editor);
			editor.Focus();
			editor.SelectAll();
		}

		/// <summary>Writes the in-place text box's text to its cell.</summary>
		private void PostTextEditor()
		{
			if (textEditor != null && mainView is ColumnView view && !Equals(view.GetRowCellValue(textRow, textEditorColumn), textEditor.Text))
				view.SetRowCellValue(textRow, textEditorColumn, textEditor.Text);
		}

		private void CloseTextEditor()
		{
			if (textEditor == null)
				return;
			TextBox editor = textEditor;
			textEditor = null;
			bool focused = editor.Focused;
			Controls.Remove(editor);
			editor.Dispose();
			if (focused)
				Focus();
		}

		/// <summary>The in-place text box: Enter and Escape end its edit rather than press the form's buttons.</summary>
		private sealed class CellTextBox : TextBox
		{
			protected override bool IsInputKey(Keys keyData)
			{
				Keys key = keyData & Keys.KeyCode;
				return key == Keys.Enter || key == Keys.Escape || base.IsInputKey(keyData);
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			ToolTipControlInfo info = ToolTipController?.GetObjectInfo(this, e.Location);
			if (info?.SuperTip != null && !string.IsNullOrEmpty(info.SuperTip.Text))
				ShowTip(info.SuperTip.Text);
			else if (!string.IsNullOrEmpty(info?.Text))
				ShowTip(info.Text);
		}

		private ToolTip toolTip;

		private void ShowTip(string text)
		{
			if (toolTip == null)
				toolTip = new ToolTip();
			if (toolTip.GetToolTip(this) != text)
				toolTip.SetToolTip(this, text);
		}

		protected override void Dispose(bool disposing)
		{
			GridDisposing = true;
			if (disposing)
			{
				toolTip?.Dispose();
				mainView?.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The main view's columns, for a filter editor.
		/// </summary>
		public DevExpress.XtraEditors.Filtering.FilterColumnCollection CreateFilterColumnCollection()
		{
			DevExpress.XtraEditors.Filtering.FilterColumnCollection columns = new DevExpress.XtraEditors.Filtering.FilterColumnCollection();
			if (mainView is ColumnView view)
				foreach (GridColumn column in view.Columns)
					columns.Add(new DevExpress.XtraEditors.Filtering.UnboundFilterColumn(column.GetCaption(), column.FieldName));
			return columns;
		}

		/// <summary>The menus' manager of the grid's views (kept).</summary>
		public object MenuManager { get; set; }

		/// <summary>Binds the main view to the data source now, as showing the grid would.</summary>
		public void ForceInitialize()
		{
			CreateControl();
		}
	}
}
