/*
 * A WinForms control that shows invalid-object results in a DevExpress grid bound to a view
 * model's Items collection. OnReady stores the container and view model, rebuilds the columns from
 * Items, binds the data and sets up the "Checked" check column; most handlers use the view model
 * stored there, and OnLeave clears it and unbinds the grid. Grid events push state into the view
 * model: the checked count after row or group-header toggles, the current selection grouped by
 * object model, and navigation on double-click or from the context menu. The context menu can also
 * clear the results or export them to a CSV file chosen in a save dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Mvvm.POCO;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using Devart.Shell;
using Devart.Shell.Common.Utils;
using Devart.Shell.Controls;
using Devart.Shell.UI.XtraBars;
using Devart.Windows.Forms.XtraBars;
using Devart.SytaTor.FindInvalidObjects.Interfaces;
using Devart.SytaTor.FindInvalidObjects.ViewModel;

namespace Devart.SytaTor.FindInvalidObjects.View
{
	/// <summary>
	/// Represents the invalid object result view.
	/// </summary>
	internal partial class InvalidObjectResultView : ScalableControl
	{
		#region Fields

		/// <summary>
		/// Base name for exported files; GetFileName validates it and then appends a timestamp and
		/// ".csv".
		/// </summary>
		private static string defaultFileName = "InvalidObjects";

		/// <summary>
		/// Starts at the application's documents directory at run time and then follows the folder
		/// of the last confirmed save, so the next export dialog opens there.
		/// </summary>
		private string defaultExportInitialDirectory;

		private IInvalidObjectResultViewModel viewModel;

		/// <summary>
		/// Set between BeforeGroupCheckToggle and GroupCheckToggled; while it is true, per-row
		/// CheckChanged events skip recounting, so a group header toggle recounts only once at the
		/// end.
		/// </summary>
		private bool headerCheckChanging = false;

		/// <summary>
		/// Kept only to be passed on to ExportDataToCsv.
		/// </summary>
		private IIocContainer container;

		#endregion

		#region .ctors
		/// <summary>
		/// Initializes a new instance of the <see cref="InvalidObjectResultView"/> class.
		/// </summary>
		public InvalidObjectResultView()
		{
			InitializeComponent();

			// Must follow InitializeComponent, which creates the components container and the
			// repository items this method registers.
			InitializeRepositoryItems();

			// Grid decoration, menu setup and the documents directory lookup are done only at run
			// time, not when the control is hosted in the designer.
			if (!IsDesignerHosted)
			{
				ControlsDecorator.DecorateGridView(gridView);
				InitializePopupMenus();
				defaultExportInitialDirectory = RegUtils.GetApplicationDocumentsDirectory(true);
			}
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Called when view is ready to use.
		/// </summary>
		/// <param name="container">Ioc container.</param>
		/// <param name="viewModel">ViewModel instance.</param>
		public void OnReady(IIocContainer container, IInvalidObjectResultViewModel viewModel)
		{
			this.container = container;
			this.viewModel = viewModel;

			//need to clear static ComboBox items before grid population
			repositoryItemColumnType.Items.Clear();
			repositoryItemColumnDatabase.Items.Clear();

			// Suspends redraw while the columns are rebuilt; the finally block ends both even if a
			// column lookup below throws.
			gridView.BeginInit();
			gridView.BeginUpdate();

			try
			{
				// Columns are generated from the item properties, so the lookups by name below
				// rely on Items exposing Database, Type and Checked.
				gridView.PopulateColumns(this.viewModel.Items);
				gridView.ClearColumnsFilter();

				gridControl.DataSource = this.viewModel.Items;
				// Image combo editors render these cells, and DisplayText filter mode makes
				// filtering match the shown text rather than the underlying values.
				gridView.Columns["Database"].ColumnEdit = repositoryItemColumnDatabase;
				gridView.Columns["Database"].FilterMode = ColumnFilterMode.DisplayText;
				gridView.Columns["Type"].ColumnEdit = repositoryItemColumnType;
				gridView.Columns["Type"].FilterMode = ColumnFilterMode.DisplayText;

				// "Checked" becomes the check column: centered header, not sortable or resizable,
				// fixed at 30 pixels scaled for the screen DPI.
				GridColumn col = gridView.Columns["Checked"];
				gridView.AddCheckColumn(col);
				col.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;
				col.OptionsColumn.AllowSize = false;
				col.OptionsColumn.AllowSort = DefaultBoolean.False;
				col.OptionsColumn.FixedWidth = true;
				col.MaxWidth = WinUtils.Scale(30);

				// Every column except the check column is made read-only, so only the checkboxes
				// can be edited.
				foreach (GridColumn column in gridView.Columns)
				{
					if (!gridView.IsCheckColumn(column))
					{
						column.OptionsColumn.AllowEdit = false;
					}
				}

				// Runs after the base column setup, so the view model's own grid settings can
				// override it.
				viewModel.SetupGridView(gridView);

				gridView.ExpandAllGroups();
				// Any previous selection is dropped and the first row is selected whenever there
				// are results; with no items nothing is selected.
				gridView.ClearSelection();

				if (this.viewModel.Items.Count > 0)
				{
					gridView.SelectRow(0);
				}
			}
			finally
			{
				gridView.EndInit();
				gridView.EndUpdate();
			}
		}

		/// <summary>
		/// Called when view is not focused.
		/// </summary>
		public void OnLeave()
		{
			// Null-conditional because OnLeave may run before OnReady has supplied a view model.
			viewModel?.ClearAll();

			gridControl.DataSource = null;
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Returns true and sets fileName only when the dialog is confirmed; on cancel fileName
		/// stays null and the remembered directory is unchanged.
		/// </summary>
		private bool GetFileName(out string fileName)
		{
			fileName = null;

			// The timestamp uses the yyyyMMddHHmm format, so the suggested name differs from
			// minute to minute.
			string resultFileName = FileUtils.AppendTimestamp(FileUtils.ValidateDocumentName(defaultFileName), true, "yyyyMMddHHmm") + ".csv";

			using (SaveFileDialog dlg = new SaveFileDialog())
			{
				dlg.InitialDirectory = defaultExportInitialDirectory;
				dlg.FileName = resultFileName;
				dlg.Filter = GlossaryRes.CsvFileFilter;
				dlg.FilterIndex = 0;
				dlg.OverwritePrompt = true;
				if (dlg.ShowDialog() == DialogResult.OK)
				{
					fileName = dlg.FileName;
					// Remembers the chosen folder for the next export.
					defaultExportInitialDirectory = System.IO.Path.GetDirectoryName(dlg.FileName);
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Each button is added to components so it is disposed with the control; icons are set
		/// only when the shared image service exists.
		/// </summary>
		private void InitializePopupMenus()
		{
			btnItemClearAll.Caption = ShellSR.ClearAllCmdText;
			btnItemClearAll.Hint = ShellSR.ClearAllCmdTooltip;

			if (ServiceManager.Images != null)
			{
				btnItemClearAll.ImageIndex = ServiceManager.Images.GetImageIndex(51);
			}
			popupMenu.AddItem(btnItemClearAll);
			components.Add(btnItemClearAll);

			// The navigate item is worded for Object Explorer under SQL Server Management Studio
			// and for Database Explorer in any other IDE.
			if (ServiceManager.Shell.IdeType == IdeType.SqlServerManagementStudio)
			{
				btnItemNavigateTo.Caption = DbStringsRes.FindInObjectExplorerCmdText;
				btnItemNavigateTo.Hint = DbStringsRes.FindInObjectExplorerCmdTooltip;
			}
			else
			{
				btnItemNavigateTo.Caption = DbStringsRes.FindInDbExplorerCmdText;
				btnItemNavigateTo.Hint = DbStringsRes.FindInDbExplorerCmdTooltip;
			}
			if (ServiceManager.Images != null)
			{
				btnItemNavigateTo.ImageIndex = ServiceManager.Images.GetImageIndex(900);
			}
			popupMenu.AddItem(btnItemNavigateTo);
			components.Add(btnItemNavigateTo);

			btnItemExportToCsv.Caption = FindInvalidObjectsSR.InvalidObjectSqlViewerExportCaption;
			btnItemExportToCsv.Hint = FindInvalidObjectsSR.InvalidObjectSqlViewerExportCaption;

			if (ServiceManager.Images != null)
				btnItemExportToCsv.ImageIndex = ServiceManager.Images.GetImageIndex(2201);
			
			popupMenu.AddItem(btnItemExportToCsv);
			components.Add(btnItemExportToCsv);
		}

		/// <summary>
		/// Registered in components so they are disposed with the control; they share the service's
		/// image list, when it exists, to show icons in the combo cells.
		/// </summary>
		private void InitializeRepositoryItems()
		{
			components.Add(repositoryItemColumnType);
			components.Add(repositoryItemColumnDatabase);

			if (ServiceManager.Images != null)
			{
				repositoryItemColumnType.SmallImages = ServiceManager.Images.ImageList;
				repositoryItemColumnDatabase.SmallImages = ServiceManager.Images.ImageList;
			}
		}

		private void btnItemClearAll_ItemClick(object sender, ItemClickEventArgs e)
		{
			viewModel.ClearAll();
		}

		/// <summary>
		/// GetFocusedDataSourceRowIndex maps the focused grid row, after sorting and grouping, to
		/// its index in Items; -1 means no data row is focused.
		/// </summary>
		private void btnItemNavigateTo_ItemClick(object sender, ItemClickEventArgs e)
		{
			int index = gridView.GetFocusedDataSourceRowIndex();
			if (index != -1)
			{
				viewModel.NavigateToExplorer(index);
			}
		}

		private void btnItemExportToCsv_ItemClick(object sender, ItemClickEventArgs e)
		{
			// RowCount counts the rows the grid currently shows, so an empty grid opens no dialog.
			if (gridView.RowCount > 0)
			{
				string fileName = null;
				if (GetFileName(out fileName))
				{
					viewModel.ExportDataToCsv(container, fileName);
				}
			}
		}

		private void gridView_BeforeGroupCheckToggle(object sender, GroupCheckToggledEventArgs e)
		{
			headerCheckChanging = true;
		}

		/// <summary>
		/// A single checkbox change recounts all checked rows; during a group header toggle the
		/// recount waits for GroupCheckToggled.
		/// </summary>
		private void gridView_CheckChanged(object sender, CheckChangedEventArgs e)
		{
			if (!headerCheckChanging)
				viewModel.CheckedCount = gridView.GetCheckedCount(gridView.Columns["Checked"], true);
		}

		/// <summary>
		/// Clears the flag first and then recounts once for the whole group toggle.
		/// </summary>
		private void gridView_GroupCheckToggled(object sender, GroupCheckToggledEventArgs e)
		{
			headerCheckChanging = false;
			long cnt = gridView.GetCheckedCount(gridView.Columns["Checked"], true);
			viewModel.CheckedCount = cnt;
		}

		/// <summary>
		/// Navigation happens only for a data row clicked outside the check column, so
		/// double-clicking a checkbox or a group row does not navigate.
		/// </summary>
		private void gridView_DoubleClick(object sender, EventArgs e)
		{
			System.Drawing.Point point = gridControl.PointToClient(Control.MousePosition);
			GridHitInfo info = gridView.CalcHitInfo(point);
			if (info.InRow || info.InRowCell)
			{
				if (!info.InGroupRow)
				{
					if (viewModel != null)
					{
						int index = gridView.GetDataSourceRowIndex(info.RowHandle);
						if (index != -1)
						{
							if (info.Column != gridView.Columns["Checked"])
								viewModel.NavigateToExplorer(index);
						}
					}
				}
			}
		}

		/// <summary>
		/// Opens the context menu at the cursor for a right-click on a data row, unless it is
		/// already open; the three items are enabled only when Items is not empty.
		/// </summary>
		private void gridView_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				if (viewModel != null)
				{
					if (!popupMenu.Opened)
					{
						GridHitInfo info = gridView.CalcHitInfo(e.Location);
						if (info.InDataRow)
						{
							bool isEnabled = viewModel.Items.Count > 0;
							btnItemNavigateTo.Enabled = btnItemExportToCsv.Enabled = btnItemClearAll.Enabled = isEnabled;
							popupMenu.ShowPopup(Control.MousePosition);
						}
					}
				}
			}
		}

		/// <summary>
		/// Merges selected rows that share the same Model reference into one SqlViewerViewModelItem
		/// holding all their error positions. Example: selecting A1, B1, A2, where A1 and A2 share
		/// model A, gives A with [A1, A2] positions and B with B1's position; A2 was set to null at
		/// i = 0 and is skipped at i = 2.
		/// </summary>
		private void gridView_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			int[] rowHandles = gridView.GetSelectedRows();
			List<ResultViewModelItem> selectedItems = new List<ResultViewModelItem>();
			for (int i = 0; i < rowHandles.Length; i++)
			{
				// Negative handles are group rows and carry no result item.
				if (rowHandles[i] >= 0)
				{
					selectedItems.Add((ResultViewModelItem)gridView.GetRow(rowHandles[i]));
				}
			}

			List<TextSpan> errorPositions = new List<TextSpan>();
			List<SqlViewerViewModelItem> groupedItems = new List<SqlViewerViewModelItem>(rowHandles.Length);
			// group items with the same model
			for (int i = 0; i < selectedItems.Count; i++)
			{
				// Null entries are rows already merged into an earlier item with the same model.
				if (selectedItems[i] == null)
				{
					continue;
				}
				var objectModel = selectedItems[i].Model;
				for (int j = i + 1; j < selectedItems.Count; j++)
				{
					if (selectedItems[j] != null && ReferenceEquals(selectedItems[j].Model, objectModel))
					{
						errorPositions.Add(selectedItems[j].ErrorPosition);
						selectedItems[j] = null;
					}
				}
				// A model with one selected row uses the single-position constructor; otherwise
				// the current row's position is put at the front so positions follow selection
				// order.
				if (errorPositions.Count == 0)
				{
					groupedItems.Add(new SqlViewerViewModelItem(objectModel, selectedItems[i].ErrorPosition));
				}
				else
				{
					errorPositions.Insert(0, selectedItems[i].ErrorPosition);
					groupedItems.Add(new SqlViewerViewModelItem(objectModel, errorPositions.ToArray()));
				}
				// The list is reused for the next model.
				errorPositions.Clear();
			}
			viewModel.SelectedItems = groupedItems;
		}

		/// <summary>
		/// Alt and Ctrl key combinations are marked handled so the grid does not act on them.
		/// </summary>
		private void gridView_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.Alt || e.Control)
			{
				e.Handled = true;
			}
		}

		/// <summary>
		/// Keeps focus on the Checked column whenever columns exist; setting it raises this event
		/// again, but the check then matches and stops the loop.
		/// </summary>
		private void gridView_FocusedColumnChanged(object sender, FocusedColumnChangedEventArgs e)
		{
			if (gridView.Columns != null)
			{
				if (gridView.Columns.Count > 0)
				{
					if (gridView.FocusedColumn != gridView.Columns["Checked"])
					{
						gridView.FocusedColumn = gridView.Columns["Checked"];
					}
				}
			}
		}

		#endregion

		#region Component Designer generated code

		/// <summary>
		/// Releases the unmanaged resources used by the Control and its child controls and optionally releases the managed resources. 
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			// components owns the repository items and menu buttons added at startup, so disposing
			// it releases them as well.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
			barManager = new BitmapBarManager(components);
			barDockControlTop = new BarDockControl();
			barDockControlBottom = new BarDockControl();
			barDockControlLeft = new BarDockControl();
			barDockControlRight = new BarDockControl();
			gridControl = new CustomGridControl();
			gridView = new CheckColumnGridView();
			repositoryItemColumnType = new RepositoryItemImageComboBox();
			repositoryItemColumnDatabase = new RepositoryItemImageComboBox();
			border = new BorderControl();
			popupMenu = new DPopupMenu(components);
			btnItemClearAll = new DBarButtonItem();
			btnItemNavigateTo = new DBarButtonItem();
			btnItemExportToCsv = new DBarButtonItem();
			((System.ComponentModel.ISupportInitialize)barManager).BeginInit();
			((System.ComponentModel.ISupportInitialize)gridControl).BeginInit();
			((System.ComponentModel.ISupportInitialize)gridView).BeginInit();
			((System.ComponentModel.ISupportInitialize)repositoryItemColumnType).BeginInit();
			((System.ComponentModel.ISupportInitialize)repositoryItemColumnDatabase).BeginInit();
			border.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)popupMenu).BeginInit();
			SuspendLayout();
			// 
			// barManager
			// 
			barManager.AllowCustomization = false;
			barManager.AllowQuickCustomization = false;
			barManager.AllowShowToolbarsPopup = false;
			barManager.DockControls.Add(barDockControlTop);
			barManager.DockControls.Add(barDockControlBottom);
			barManager.DockControls.Add(barDockControlLeft);
			barManager.DockControls.Add(barDockControlRight);
			barManager.Form = this;
			barManager.MaxItemId = 0;
			// 
			// barDockControlTop
			// 
			barDockControlTop.CausesValidation = false;
			barDockControlTop.Dock = DockStyle.Top;
			barDockControlTop.Location = new System.Drawing.Point(0, 0);
			barDockControlTop.Manager = barManager;
			barDockControlTop.Size = new System.Drawing.Size(661, 0);
			// 
			// barDockControlBottom
			// 
			barDockControlBottom.CausesValidation = false;
			barDockControlBottom.Dock = DockStyle.Bottom;
			barDockControlBottom.Location = new System.Drawing.Point(0, 234);
			barDockControlBottom.Manager = barManager;
			barDockControlBottom.Size = new System.Drawing.Size(661, 0);
			// 
			// barDockControlLeft
			// 
			barDockControlLeft.CausesValidation = false;
			barDockControlLeft.Dock = DockStyle.Left;
			barDockControlLeft.Location = new System.Drawing.Point(0, 0);
			barDockControlLeft.Manager = barManager;
			barDockControlLeft.Size = new System.Drawing.Size(0, 234);
			// 
			// barDockControlRight
			// 
			barDockControlRight.CausesValidation = false;
			barDockControlRight.Dock = DockStyle.Right;
			barDockControlRight.Location = new System.Drawing.Point(661, 0);
			barDockControlRight.Manager = barManager;
			barDockControlRight.Size = new System.Drawing.Size(0, 234);
			// 
			// gridControl
			// 
			gridControl.CurrentPageOffset = 0;
			gridControl.Dock = DockStyle.Fill;
			gridControl.EditImmediatelly = false;
			gridControl.EmbeddedNavigator.Margin = new Padding(2);
			gridControl.Location = new System.Drawing.Point(1, 0);
			gridControl.MainView = gridView;
			gridControl.Margin = new Padding(0);
			gridControl.Name = "gridControl";
			gridControl.PopupMenu = null;
			gridControl.Size = new System.Drawing.Size(660, 233);
			gridControl.TabIndex = 0;
			gridControl.UseDisabledStatePainter = false;
			gridControl.ViewCollection.AddRange(new BaseView[] { gridView });
			// 
			// gridView
			// 
			gridView.AllowEditorNullInput = false;
			gridView.AllowReorderingDuringCustomization = false;
			gridView.AlwaysShowHint = true;
			gridView.BestFitMaxColumnsCount = (ushort) 0;
			gridView.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			gridView.CustomizationHelpKeyword = "Devart.Shell.VisibleColumns";
			gridView.DoubleClickSupressesClick = false;
			gridView.FocusRectStyle = DrawFocusRectStyle.CellFocus;
			gridView.GridControl = gridControl;
			gridView.GroupFormat = "[#image]{1} {2}";
			gridView.KeepSelection = false;
			gridView.Name = "gridView";
			gridView.OptionsBehavior.EditorShowMode = EditorShowMode.Click;
			gridView.OptionsBehavior.FocusLeaveOnTab = true;
			gridView.OptionsCustomization.AllowColumnMoving = false;
			gridView.OptionsCustomization.AllowFilter = false;
			gridView.OptionsCustomization.AllowGroup = false;
			gridView.OptionsFind.AllowFindPanel = false;
			gridView.OptionsMenu.EnableColumnMenu = false;
			gridView.OptionsMenu.EnableFooterMenu = false;
			gridView.OptionsMenu.EnableGroupPanelMenu = false;
			gridView.OptionsNavigation.UseTabKey = false;
			gridView.OptionsSelection.EnableAppearanceFocusedCell = false;
			gridView.OptionsSelection.MultiSelect = true;
			gridView.OptionsView.ShowFilterPanelMode = ShowFilterPanelMode.Never;
			gridView.OptionsView.ShowGroupPanel = false;
			gridView.OptionsView.ShowIndicator = false;
			gridView.OptionsView.ShowVerticalLines = DefaultBoolean.False;
			gridView.SimulateMultiCheck = true;
			gridView.UseGdiPlusPainter = false;
			gridView.CheckChanged += gridView_CheckChanged;
			gridView.BeforeGroupCheckToggle += gridView_BeforeGroupCheckToggle;
			gridView.GroupCheckToggled += gridView_GroupCheckToggled;
			gridView.SelectionChanged += gridView_SelectionChanged;
			gridView.MouseUp += gridView_MouseUp;
			gridView.DoubleClick += gridView_DoubleClick;
			gridView.KeyDown += gridView_KeyDown;
			gridView.FocusedColumnChanged += gridView_FocusedColumnChanged;
			// 
			// repositoryItemColumnType
			// 
			repositoryItemColumnType.Name = "repositoryItemColumnType";
			// 
			// repositoryItemColumnDatabase
			// 
			repositoryItemColumnDatabase.Name = "repositoryItemColumnDatabase";
			// 
			// border
			// 
			border.Controls.Add(gridControl);
			border.Dock = DockStyle.Fill;
			border.Location = new System.Drawing.Point(0, 0);
			border.Margin = new Padding(0);
			border.Name = "border";
			border.Padding = new Padding(1, 0, 0, 1);
			border.Size = new System.Drawing.Size(661, 234);
			border.TabIndex = 0;
			// 
			// popupMenu
			// 
			popupMenu.Manager = barManager;
			popupMenu.Name = "popupMenu";
			// 
			// btnItemClearAll
			// 
			btnItemClearAll.Id = 1;
			btnItemClearAll.Name = "btnItemClearAll";
			btnItemClearAll.ItemClick += btnItemClearAll_ItemClick;
			// 
			// btnItemNavigateTo
			// 
			btnItemNavigateTo.Id = 2;
			btnItemNavigateTo.Name = "btnItemNavigateTo";
			btnItemNavigateTo.ItemClick += btnItemNavigateTo_ItemClick;
			// 
			// btnItemExportToCsv
			// 
			btnItemExportToCsv.Id = 3;
			btnItemExportToCsv.Name = "btnItemExportToCsv";
			btnItemExportToCsv.ItemClick += btnItemExportToCsv_ItemClick;
			// 
			// InvalidObjectResultView
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(border);
			Controls.Add(barDockControlLeft);
			Controls.Add(barDockControlRight);
			Controls.Add(barDockControlBottom);
			Controls.Add(barDockControlTop);
			Margin = new Padding(0);
			Name = "InvalidObjectResultView";
			Size = new System.Drawing.Size(661, 234);
			((System.ComponentModel.ISupportInitialize)barManager).EndInit();
			((System.ComponentModel.ISupportInitialize)gridControl).EndInit();
			((System.ComponentModel.ISupportInitialize)gridView).EndInit();
			((System.ComponentModel.ISupportInitialize)repositoryItemColumnType).EndInit();
			((System.ComponentModel.ISupportInitialize)repositoryItemColumnDatabase).EndInit();
			border.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)popupMenu).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}

		#endregion

		#region Component Designer fields

		private IContainer components;
		private BitmapBarManager barManager;
		private BarDockControl barDockControlTop;

		private BarDockControl barDockControlBottom;

		private BarDockControl barDockControlLeft;

		private BarDockControl barDockControlRight;

		private CustomGridControl gridControl;

		private CheckColumnGridView gridView;

		private RepositoryItemImageComboBox repositoryItemColumnType;

		private RepositoryItemImageComboBox repositoryItemColumnDatabase;

		private BorderControl border;

		private PopupMenu popupMenu;

		private DBarButtonItem btnItemClearAll;

		private DBarButtonItem btnItemNavigateTo;

		private DBarButtonItem btnItemExportToCsv;

		#endregion
	}
}
