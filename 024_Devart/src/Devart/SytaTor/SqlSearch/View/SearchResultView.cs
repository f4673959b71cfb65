/*
 * A WinForms control that shows search results in a DevExpress grid bound to the view model's item
 * list, with a watermark label for status or error text. OnReady rebinds the grid to
 * ViewModel.Items, moves the ListChanged subscription from the old list to the new one, sets
 * column visibility, and records best-fit widths in maxColumnWidths. Each added item can widen
 * those recorded maxima, which starts a timer whose tick rescales all columns to fill the control.
 * Custom drawing puts images before cell and group-row text, and the command methods route
 * "FindInDbExplorer" through the shell's command bars. ViewModel must be set before OnReady or any
 * command call.
 */
using Devart.SytaTor.SqlSearch.Interfaces;
using Devart.SytaTor.SqlSearch.ViewModel;
using Devart.Shell;
using Devart.Shell.Controls;
using Devart.Shell.Core.Interfaces.Services.Command;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Devart.SytaTor.SqlSearch.View
{
	internal class SearchResultView : ScalableControl, ICommandTarget
	{
		/// <summary>
		/// Started by Items_ListChanged when a recorded width grows; its tick stops it, so each
		/// start yields one rescale about two seconds later.
		/// </summary>
		private Timer updateTimer;
		//storing of maximum widths of columns
		private List<int> maxColumnWidths;

		private System.ComponentModel.IContainer components;
		private Devart.Windows.Forms.XtraGrid.DGridControl gridControl;
		private Devart.SytaTor.SqlSearch.Controls.SearchResultGridView gridView;
		private DevExpress.XtraEditors.LabelControl lbWatermark;

		public SearchResultView()
			: base()
		{
			// Must run first, because the next lines attach handlers to gridView, which it
			// creates.
			InitializeComponent();

			updateTimer = new Timer();
			updateTimer.Interval = 2000;
			updateTimer.Tick += updateTimer_Tick;

			this.gridView.CustomDrawCell += gridView_CustomDrawCell;
			this.gridView.MouseUp += gridView_MouseUp;
			this.gridView.DoubleClick += gridView_DoubleClick;

			this.gridView.GroupFormat = String.Empty;
			this.gridView.OptionsView.ShowGroupPanel = false;
			this.gridView.OptionsView.ShowColumnHeaders = false;
			// SetWatermarkText picks its error icon by index from this image list.
			if (ServiceManager.Images != null)
			{
				this.lbWatermark.Appearance.ImageList = ServiceManager.Images.ImageList;
			}
		}

		public SearchResultViewModel ViewModel { get; set; }

		/// <summary>
		/// On error only the watermark is updated and the grid keeps its previous data. Otherwise
		/// start decides header visibility, but only when the previous data source was null or
		/// empty.
		/// </summary>
		public void OnReady(bool start)
		{
			this.SetWatermarkText(this.ViewModel.Watermark, this.ViewModel.IsError);
			if (this.ViewModel.IsError)
			{
				return;
			}

			// populate data only
			this.gridView.PopulateColumns(this.ViewModel.Items);

			// set column's visibility
			foreach (DevExpress.XtraGrid.Columns.GridColumn column in this.gridView.Columns)
			{
				column.Visible = this.ViewModel.IsColumnVisible(column.FieldName);
			}

			this.gridView.ClearColumnsFilter();

			object dataSource = this.gridControl.DataSource;
			// Unsubscribing from the replaced list stops it from feeding width tracking after the
			// rebind.
			if (dataSource != null)
			{
				var list = dataSource as System.ComponentModel.IBindingList;
				list.ListChanged -= this.Items_ListChanged;
			}
			this.gridControl.DataSource = this.ViewModel.Items;
			this.ViewModel.Items.ListChanged += this.Items_ListChanged;

			this.gridView.BestFitColumns();
			this.gridView.BestFitMaxRowCount = 0;
			// dataSource still holds the list from before the rebind, so headers are decided by
			// the old contents. On the first call it is null, and headers show exactly when start
			// is true.
			var gridItems = dataSource as System.ComponentModel.IBindingList;
			if ((gridItems == null) || (gridItems.Count == 0))
			{
				this.gridView.OptionsView.ShowColumnHeaders = start;
			}

			//store maximum width of column
			this.maxColumnWidths = new List<int>();
			foreach (DevExpress.XtraGrid.Columns.GridColumn column in this.gridView.Columns)
			{
				if (column.ColumnType == typeof(Devart.SytaTor.UI.ImagedValue))
				{
					column.FilterMode = DevExpress.XtraGrid.ColumnFilterMode.DisplayText;
				}
					// The best width becomes both the column minimum and its starting maximum.
					// Entries are appended in column order but later read by AbsoluteIndex.
					column.MinWidth = column.GetBestWidth();
				this.maxColumnWidths.Add(column.MinWidth);
			}

			// Grouping is applied after widths are recorded, so grouping does not affect the
			// stored maxima.
			this.GroupByType();

			this.gridView.BestFitMaxRowCount = -1;
		}

		/// <summary>
		/// Does nothing when no DisplayObjectType column exists. Otherwise it groups or ungroups
		/// that column to match UseGroup.
		/// </summary>
		public void GroupByType()
		{
			var column = this.gridView.Columns.ColumnByFieldName(nameof(ISearchResultItem.DisplayObjectType));
			if (column == null)
			{
				return;
			}

			if (this.ViewModel.UseGroup)
			{
				column.Group();
			}
			else
			{
				column.UnGroup();
			}

		}

		/// <summary>
		/// BeginWait and EndWait only toggle visibility. EndWait shows the label even when its text
		/// is empty.
		/// </summary>
		internal void BeginWait()
		{
			this.lbWatermark.Visible = false;
		}
		internal void EndWait()
		{
			this.lbWatermark.Visible = true;
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			this.UpdateWatermarkLocation();
		}

		/// <summary>
		/// Empty text hides the label. Error text docks at the bottom with padding, an icon, left
		/// alignment and a tooltip. Other text floats centred without an icon.
		/// </summary>
		private void SetWatermarkText(string text, bool isError)
		{
			if (String.IsNullOrEmpty(text))
			{
				this.lbWatermark.Visible = false;
				return;
			}

			this.lbWatermark.Visible = true;

			this.lbWatermark.Text = text;

			if (isError)
			{
				this.lbWatermark.ToolTip = text;
				this.lbWatermark.Dock = DockStyle.Bottom;
				this.lbWatermark.Padding = new Padding(16);
				this.lbWatermark.Appearance.ImageIndex = ServiceManager.Images.GetImageIndex(EFixedDbExplorerImages.dxErrorIcon20x20);
				this.lbWatermark.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
			}
			else
			{
				this.lbWatermark.ToolTip = String.Empty;
				this.lbWatermark.Dock = DockStyle.None;
				this.lbWatermark.Appearance.ImageIndex = -1;
				this.lbWatermark.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			}
			this.UpdateWatermarkLocation();
		}

		private void UpdateWatermarkLocation()
		{
			if (this.lbWatermark == null)
			{
				return;
			}

			// The label spans 70% of the width and is centred. At 661 wide the label is 462 wide,
			// so x = (661 - 462) / 2 = 99.
			this.lbWatermark.Width = (int)(this.Width * 0.7);

			this.lbWatermark.Location = new Point((this.Width - this.lbWatermark.Width) / 2, (this.Height - this.lbWatermark.Height) / 2);
		}

		private void gridView_DoubleClick(object sender, EventArgs e)
		{
			var mousePos = this.gridControl.PointToClient(Control.MousePosition);
			// The mouse position is converted to grid coordinates so that only double-clicks on a
			// row or cell navigate.
			var rowHit = this.gridView.CalcHitInfo(mousePos);

			if (rowHit.InRow || rowHit.InRowCell)
			{
				this.ViewModel?.NavigateToExplorer(null);
			}
		}

		/// <summary>
		/// Widths scale by Width / sum of maxima, and the last column takes the remainder. Maxima
		/// 100, 200, 100 at Width 800 give coef 2, so widths are 200, 400, then 800 - 600 = 200,
		/// and the total equals Width despite rounding.
		/// </summary>
		private void updateTimer_Tick(object sender, EventArgs e)
		{
			updateTimer.Stop();
			int sumMaxColumnWidths = 0;
			int sumActualColumnWidths = 0;
			foreach (int oneMaxWidth in this.maxColumnWidths)
			{
				sumMaxColumnWidths += oneMaxWidth;
			}
			double coef = this.Width / (double)sumMaxColumnWidths;
			foreach (DevExpress.XtraGrid.Columns.GridColumn column in this.gridView.Columns)
			{
				int newWidth = (column.AbsoluteIndex < this.maxColumnWidths.Count - 1) ? (int)(this.maxColumnWidths[column.AbsoluteIndex] * coef) : this.Width - sumActualColumnWidths;
				column.Width = newWidth;
				sumActualColumnWidths += column.Width;
			}
		}

		/// <summary>
		/// Only additions matter. Each cell's text is measured, with the field name used when the
		/// text is empty, and a stored maximum only ever grows.
		/// </summary>
		private void Items_ListChanged(object sender, System.ComponentModel.ListChangedEventArgs e)
		{
			if (e.ListChangedType != System.ComponentModel.ListChangedType.ItemAdded)
			{
				return;
			}

			int rowHandle = this.gridView.GetRowHandle(e.NewIndex);
			// A list index with no valid row handle is skipped and leaves the widths unchanged.
			if (!this.gridView.IsValidRowHandle(rowHandle))
			{
				return;
			}

			bool widthChanged = false;
			int cellTextWidth = 0;
			foreach (DevExpress.XtraGrid.Columns.GridColumn column in this.gridView.Columns)
			{
				string displayText = this.gridView.GetRowCellDisplayText(rowHandle, column);
				if (String.IsNullOrEmpty(displayText))
				{
					displayText = column.FieldName;
				}

				// 12 pixels are added to the measured text as cell margin.
				cellTextWidth = TextRenderer.MeasureText(displayText, column.AppearanceCell.Font).Width + 12;

				if (this.maxColumnWidths[column.AbsoluteIndex] < cellTextWidth)
				{
					widthChanged = true;
					this.maxColumnWidths[column.AbsoluteIndex] = cellTextWidth;
				}
			}

			if (widthChanged)
			{
				this.updateTimer.Start();
			}

		}

		private void gridView_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right && this.ViewModel != null)
			{
				// The focused row is selected before the menu opens at the cursor's screen
				// position, so the menu acts on that row.
				this.gridView.SelectRow(this.gridView.FocusedRowHandle);
				this.ViewModel.ShowPopupMenu(System.Windows.Forms.Cursor.Position);
			}
		}

		void gridView_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
		{
			// Only ImagedValue cells are painted here; other cells keep default drawing.
			var imagedVal = e.CellValue as Devart.SytaTor.UI.ImagedValue;
			if (imagedVal != null)
			{
				// draw default cell with image
				var image = ServiceManager.Images.GetImage(imagedVal.ImageID, SkinColors.ContentBG);
				int imageWidth = 0;
				if (image != null)
				{
					e.Graphics.DrawImage(image, new Point(e.Bounds.Left, e.Bounds.Top));
					imageWidth = image.Width;
				}

				// for custom padding, because the value from e.Bounds
				// has a very small value on the left side
				int xPadding = this.ScaleDPI.ScaleHorizontal(4);

				e.DisplayText = imagedVal.Value; // to prevent copying an image
				e.Appearance.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
				e.Appearance.DrawString(e.Cache
					, imagedVal.Value
					, new Rectangle(e.Bounds.Left + imageWidth + xPadding, e.Bounds.Top, e.Bounds.Width - imageWidth - xPadding, e.Bounds.Height));

				// Handled stops the grid from painting the cell text a second time over the image.
				e.Handled = true;
			}
		}

		private void gridView_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
		{
			// A null FocusedValue clears SelectedItem instead of reading the row.
			this.ViewModel.SelectedItem = this.gridView.FocusedValue == null ? null : this.gridView.GetRow(e.FocusedRowHandle) as ISearchResultItem;
		}

		/// <summary>
		/// The default painter draws the background and expand button, then this code adds the
		/// item's image and DisplayObjectType after the button. When the row is not an
		/// ISearchResultItem, no image is drawn and the text is empty.
		/// </summary>
		private void gridView_CustomDrawGroupRow(object sender, DevExpress.XtraGrid.Views.Base.RowObjectCustomDrawEventArgs e)
		{
			// use default painter for group row background
			var painter = e.Painter as DevExpress.XtraGrid.Drawing.GridGroupRowPainter;
			var info = e.Info as DevExpress.XtraGrid.Views.Grid.ViewInfo.GridGroupRowInfo;
			painter.DrawGroupRowBackground(e.Info);
			painter.DrawObject(info);

			var item = this.gridView.GetRow(info.RowHandle) as ISearchResultItem;

			// custom padding
			int xPadding = this.ScaleDPI.ScaleHorizontal(4);
			int itemNameX = info.ButtonBounds.Right + xPadding;

			if (item != null)
			{
				// draw image
				var image = ServiceManager.Images.GetImage(item.Name.ImageID, SkinColors.ContentBG);
				if (image != null)
				{
					e.Graphics.DrawImage(image, new Point(itemNameX, info.ButtonBounds.Top));
					itemNameX += image.Width + xPadding;
				}
			}

			e.Appearance.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;

			// The text runs from after the image to the row's right edge and is trimmed with an
			// ellipsis.
			Rectangle textRect = new Rectangle(itemNameX, e.Bounds.Top, e.Bounds.Right - itemNameX, e.Bounds.Height);
			e.Appearance.DrawString(e.Cache, item?.DisplayObjectType ?? String.Empty, textRect);

			e.Handled = true;
		}


		protected override void OnVisualStyleChanged(IVisualStyleService styleService)
		{
			base.OnVisualStyleChanged(styleService);

			// The watermark colours are re-read from the skin on every style change.
			this.lbWatermark.BackColor = styleService.GetColor(SkinColors.ContentBG);
			this.lbWatermark.ForeColor = styleService.GetColor(SkinColors.MessagePanelForebG);
		}

		/// <summary>
		/// Only "FindInDbExplorer" is supported, and its status comes from the command bars with
		/// the view model's popup provider.
		/// </summary>
		public CommandStatus UpdateCommand(ICommand command, object instance)
		{
			if (command.Name == "FindInDbExplorer")
			{
				return ServiceManager.CommandBars.UpdateCommand(command, null, this.ViewModel.PopupProvider);
			}

			return CommandStatus.NotSupported;
		}

		public CommandStatus InvokeCommand(ICommand command, object instance)
		{
			if (command.Name == "FindInDbExplorer"
				&& command.Enabled)
			{
				// The selected item's database object is wrapped in a one-item list for the
				// command bars.
				var objList = new List<IDbObject>() { (this.ViewModel.SelectedItem as ISearchResultItem).GetDbObject() };
				return ServiceManager.CommandBars.InvokeCommand(command, objList, this.ViewModel.PopupProvider);
			}
			return CommandStatus.InvokeFailed;
		}

		protected override void Dispose(bool disposing)
		{
			// The handler is detached even when disposing is false, so the bound list stops
			// calling into this control.
			if (this.gridControl.DataSource != null)
			{
				var list = this.gridControl.DataSource as System.ComponentModel.IBindingList;
				list.ListChanged -= this.Items_ListChanged;
			}

			if (disposing)
			{
				// The handler is unhooked before stopping, so a queued tick cannot run against a
				// disposed view.
				this.updateTimer.Tick -= this.updateTimer_Tick;
				this.updateTimer.Stop();
				this.updateTimer.Dispose();
				this.updateTimer = null;
			}

			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// lbWatermark is added before gridControl, which puts it at the front of the z-order above
		/// the filling grid.
		/// </summary>
		private void InitializeComponent()
		{
			this.gridControl = new Devart.Windows.Forms.XtraGrid.DGridControl();
			this.gridView = new Devart.SytaTor.SqlSearch.Controls.SearchResultGridView();
			this.lbWatermark = new DevExpress.XtraEditors.LabelControl();
			((System.ComponentModel.ISupportInitialize)(this.gridControl)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
			this.SuspendLayout();
			// 
			// gridControl
			// 
			this.gridControl.Dock = DockStyle.Fill;
			this.gridControl.EmbeddedNavigator.Margin = new Padding(2);
			this.gridControl.Location = new Point(0, 0);
			this.gridControl.MainView = this.gridView;
			this.gridControl.Margin = new Padding(2);
			this.gridControl.Name = "gridControl";
			this.gridControl.Size = new Size(661, 234);
			this.gridControl.TabIndex = 0;
			this.gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
			this.gridView});
			// 
			// gridView
			// 
			this.gridView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
			this.gridView.GridControl = this.gridControl;
			this.gridView.Name = "gridView";
			this.gridView.OptionsBehavior.Editable = false;
			this.gridView.OptionsClipboard.CopyColumnHeaders = DevExpress.Utils.DefaultBoolean.False;
			this.gridView.OptionsCustomization.AllowColumnMoving = false;
			this.gridView.OptionsCustomization.AllowGroup = false;
			this.gridView.OptionsHint.ShowCellHints = false;
			this.gridView.OptionsMenu.EnableColumnMenu = false;
			this.gridView.OptionsMenu.EnableFooterMenu = false;
			this.gridView.OptionsMenu.EnableGroupPanelMenu = false;
			this.gridView.OptionsSelection.EnableAppearanceFocusedCell = false;
			this.gridView.OptionsView.RowAutoHeight = true;
			this.gridView.OptionsView.ShowGroupPanel = false;
			this.gridView.OptionsView.ShowIndicator = false;
			this.gridView.CustomDrawGroupRow += new DevExpress.XtraGrid.Views.Base.RowObjectCustomDrawEventHandler(this.gridView_CustomDrawGroupRow);
			this.gridView.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gridView_FocusedRowChanged);
			// 
			// lbWatermark
			// 
			this.lbWatermark.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.lbWatermark.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
			this.lbWatermark.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftTop;
			this.lbWatermark.Location = new Point(108, 108);
			this.lbWatermark.Name = "lbWatermark";
			this.lbWatermark.Size = new Size(456, 0);
			this.lbWatermark.TabIndex = 4;
			// 
			// SearchResultView
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.lbWatermark);
			this.Controls.Add(this.gridControl);
			this.Margin = new Padding(2);
			this.Name = "SearchResultView";
			this.Size = new Size(661, 234);
			((System.ComponentModel.ISupportInitialize)(this.gridControl)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
