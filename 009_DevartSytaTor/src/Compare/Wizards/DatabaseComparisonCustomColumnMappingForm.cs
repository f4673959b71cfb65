/*
 * Provides a base dialog for mapping the source columns of one compared object pair onto target
 * columns, with subclasses supplying the rows and the compatibility rules. Initialize clones the
 * comparison object so that edits go to the copy, builds two DataTables (the mapping list and a
 * property details table), binds them to the grids, and then calls FillColumnsGrid. A change of
 * selection in the mapping grid restarts a short timer. Its tick reads the focused row and
 * rebuilds the details row and the compatibility label through the abstract image and message
 * methods. Entering a target cell rebuilds its dropdown from targetUnMappedColumns, and Reset asks
 * the database comparison to map the copy again. The splitter position is saved to the registry
 * unscaled and is restored the first time the form becomes visible.
 */
namespace Devart.SytaTor.Compare.Wizards
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Data;
	using System.Drawing;
	using System.Windows.Forms;

	using DevExpress.Data;
	using DevExpress.Utils;
	using DevExpress.Utils.Drawing;
	using DevExpress.XtraBars;
	using DevExpress.XtraEditors;
	using DevExpress.XtraEditors.Controls;
	using DevExpress.XtraEditors.Repository;
	using DevExpress.XtraGrid.Columns;
	using DevExpress.XtraGrid.Views.Base;
	using DevExpress.XtraGrid.Views.Grid;

	using Devart.SytaTor.Controls;
	using Devart.Shell;
	using Devart.Shell.Common;
	using Devart.Shell.Common.Utils;
	using Devart.Shell.Controls;
	using Devart.SytaTor;
	using Devart.SytaTor.DbObjects;
	using Devart.SytaTor.Interfaces;
	using Devart.SytaTor.Utils;

	public abstract class DatabaseComparisonCustomColumnMappingForm : SizeableDialog
	{
		#region Constants

		/// <summary>
		/// Field names of the mapping and details tables, also used as the find-panel filter
		/// columns and in the details cell styling.
		/// </summary>
		protected static string columnSource = "source";
		protected static string columnTarget = "target";
		protected static string columnIndex = "columnIndex";

		/// <summary>
		/// Registry value name under which the splitter position is saved and loaded.
		/// </summary>
		protected static string splitterPos = "SplitterPos";

		/// <summary>
		/// Positional indexes into both dtColumns and viewColumns; they hold only while
		/// InitializeDataTable adds the include, source, target and index columns in exactly this
		/// order.
		/// </summary>
		protected static int colInclude = 0;
		protected static int colSource = 1;
		protected static int colTarget = 2;
		protected static int colIndex = 3;
		#endregion

		#region Constructor

		/// <summary>
		/// InitializeComponent must run first because every later line touches controls it creates;
		/// the two services resolved here are used by the compatibility and name helpers.
		/// </summary>
		public DatabaseComparisonCustomColumnMappingForm(IIocContainer container)
		{
			this.container = container;
			InitializeComponent();
			InitializeStrings();
			sourceTargetPresenter = new SourceTargetPanelLargePresenter(ucSourceTarget);
			viewColumns.BorderStyle = BorderStyles.Default;
			viewDetails.BorderStyle = BorderStyles.Default;
			btOk.Text = CompareSR.Form_btOK_Text;
			btCancel.Text = CompareSR.Form_btCancel_Text;
			lbInfo.Appearance.ImageList = ServiceManager.Images.ImageList;
			// Adding the repository items to components ties their disposal to Dispose below.
			components.Add(repositoryItemTarget);
			components.Add(repositoryItemSource);
			components.Add(updateDetailsGridTimer);
			this.LayoutInfo = LayoutInfo.Location | LayoutInfo.Size | LayoutInfo.State;
			typesTable = container.Resolve<TypesCompatibility>();
			nameConverter = container.Resolve<ISchemaObjectNameConverter>();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Properties
		protected System.ComponentModel.IContainer Components
		{
			get { return components; }
		}

		protected ISchemaObjectNameConverter NameConverter
		{
			get { return nameConverter; }
		}

		/// <summary>
		/// Becomes true through SetModified after any mapping cell edit or a reset.
		/// </summary>
		public bool Modified
		{
			get { return modified; }
		}

		#endregion
		#region Help
		protected override string HelpKeyword
		{
			get
			{
				return DbHelpKeywords.CustomColumnMappingForm;
			}
		}
		#endregion
		#region Initializing

		/// <summary>
		/// Order matters: comparisonObjectOriginal must be set before InitializeDataTable reads its
		/// Source and Target names, and the tables must have columns before the grids populate from
		/// them.
		/// </summary>
		public virtual void Initialize(IStorageComparison dataComparison, IComparisonObject comparisonObject)
		{
			comparisonObjectOriginal = comparisonObject;
			// The clone receives all edits, so the original stays untouched unless a subclass
			// copies changes back.
			comparisonObjectTemp = (IComparisonObject)((ICloneable)comparisonObjectOriginal).Clone();
			this.dataComparison = dataComparison;
			this.repositoryItemTarget.SmallImages = ServiceManager.Images.ImageList;
			sourceTargetPresenter.Initialize(dataComparison, container.Resolve<ComparisonProviderSpecifics>());
			this.InitializeDataTable();
			this.InitializeColumnGrid();
			this.InitializeDetailsGrid();
			this.FillColumnsGrid();
			// Reset starts enabled only when the object already carries a custom mapping.
			customMapped = btReset.Enabled = this.CustomColumnMapped;
		}

		/// <summary>
		/// Returns the cells of one details row in dtDetails column order (property, source,
		/// target); this base version ignores the two names, which subclasses may use.
		/// </summary>
		protected virtual object[] GetPropertyRowForColumnDetails(string source, string target, string description, object sourceVal, object targetVal)
		{
			return new object[] { description, sourceVal, targetVal };
		}

		#endregion

		#region Overrided methods

		/// <summary>
		/// Runs the subclass hook before the base closing logic, so the hook still sees the
		/// dialog's current state.
		/// </summary>
		protected override void OnClosing(CancelEventArgs e)
		{
			BeforeClose();
			base.OnClosing(e);
		}

		protected override void AdjustControls()
		{
			base.AdjustControls();
			// Stretches the info label to the right edge of the details grid.
			lbInfo.Width = gridDetails.Width - lbInfo.Left;
		}

		protected override void SaveRegistryAdditionalInfo(Microsoft.Win32.RegistryKey key)
		{
			// Stored divided by the DPI scale so it is resolution independent, for example a
			// position of 150 at a factor of 1.5 is saved as 100 and restored as 150.
			key.SetValue(splitterPos, (int)Math.Round(splitContainer.SplitterPosition / this.ScaleDPI.ScaleFactorVert));
			base.SaveRegistryAdditionalInfo(key);
		}

		protected int loadedFilterPosition = 0;
		protected override void LoadRegistryAdditionalInfo(Microsoft.Win32.RegistryKey key)
		{
			// Zero means no saved position; the value waits here until the form is first shown.
			loadedFilterPosition = (int)key.GetValue(splitterPos, 0);
			base.LoadRegistryAdditionalInfo(key);
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);

			// Applied only once, on the first visible change with a saved value, because the field
			// is reset to zero afterwards.
			if (loadedFilterPosition > 0 && this.Visible)
			{
				splitContainer.SplitterPosition = (int)(loadedFilterPosition * this.ScaleDPI.ScaleFactorVert);
				loadedFilterPosition = 0;
			}
		}

		#endregion

		#region Protected methods
		protected virtual void BeforeClose()
		{
		}

		protected virtual void FillColumnsGrid()
		{
		}

		/// <summary>
		/// The item's Value is the GlossaryRes.None string instance itself, which other code
		/// detects by reference comparison.
		/// </summary>
		protected static ImageComboBoxItem CreateNoneItem()
		{
			ImageComboBoxItem item = new ImageComboBoxItem();
			item.Value = GlossaryRes.None;
			item.Description = GlossaryRes.None;
			return item;
		}

		/// <summary>
		/// The compatibility icon is added only when both names are known; the stored value is the
		/// source or target name, chosen by isSource.
		/// </summary>
		protected ImageComboBoxItem CreateColumnItem(string source, string target, bool isSource)
		{
			ImageComboBoxItem item = new ImageComboBoxItem();
			if (source != null && target != null)
				item.ImageIndex = ServiceManager.Images.GetImageIndex(this.GetCompatibilityImage(source, target), SkinColors.Red16);
			item.Value = isSource ? source : target;
			item.Description = FormatItemText(isSource ? source : target, isSource);
			return item;
		}

		protected virtual string FormatItemText(string column, bool isSourceColumn)
		{
			// The data comparison knows its columns by name alone.
			string text = column;
			// Doubles each '<' so that the HTML-drawn combo items show it as text instead of
			// reading it as markup.
			text = text.Replace("<", "<<");
			return text;
		}

		protected virtual void InitializeDataTable()
		{
			// The unnamed first column holds the include state and is hidden by
			// InitializeColumnGrid.
			dtColumns.Columns.Add(String.Empty, typeof(IncludeNulableInfo));
			dtColumns.Columns.Add(columnSource, typeof(object));
			dtColumns.Columns.Add(columnTarget, typeof(object));
			dtColumns.Columns.Add(columnIndex, typeof(int));

			dtDetails.Columns.Add(GlossaryRes.Property);
			dtDetails.Columns.Add(columnSource);
			dtDetails.Columns.Add(columnTarget);

			// Grid headers show the names of the compared source and target objects, which must
			// implement IDbObject.
			dtColumns.Columns[columnSource].Caption = dtDetails.Columns[columnSource].Caption = ((IDbObject)comparisonObjectOriginal.Source).Name;
			dtColumns.Columns[columnTarget].Caption = dtDetails.Columns[columnTarget].Caption = ((IDbObject)comparisonObjectOriginal.Target).Name;
		}

		protected virtual void InitializeColumnGrid()
		{
			gridColumns.DataSource = dtColumns;
			viewColumns.PopulateColumns(dtColumns);
			viewColumns.Columns[colInclude].Width = WinUtils.Scale(20);
			viewColumns.Columns[colSource].Width = WinUtils.Scale(100);
			viewColumns.Columns[colTarget].Width = WinUtils.Scale(100);

			// Include
			viewColumns.Columns[colInclude].OptionsColumn.AllowSize = false;
			viewColumns.Columns[colInclude].OptionsColumn.AllowSort = DefaultBoolean.False;
			viewColumns.Columns[colInclude].OptionsColumn.FixedWidth = true;
			viewColumns.Columns[colInclude].OptionsFilter.AllowFilter = false;
			viewColumns.Columns[colInclude].OptionsColumn.ShowCaption = false;
			viewColumns.Columns[colInclude].AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;
			viewColumns.Columns[colInclude].ToolTip = CompareSR.ExcludeIncludeAll + GlossaryRes.Columns.ToLower();
			viewColumns.Columns[colInclude].AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;
			viewColumns.Columns[colInclude].Visible = false;

			// Source
			viewColumns.Columns[colSource].OptionsColumn.AllowEdit = false;
			viewColumns.Columns[colSource].OptionsColumn.AllowSort = DefaultBoolean.False;
			viewColumns.Columns[colSource].OptionsFilter.AllowFilter = false;
			viewColumns.Columns[colSource].FilterInfo = new ColumnFilterInfo();
			// The source column is read-only but uses an image combo so it is drawn like the
			// target.
			viewColumns.Columns[colSource].ColumnEdit = repositoryItemSource;

			// Target
			viewColumns.Columns[colTarget].OptionsColumn.AllowSort = DefaultBoolean.False;
			viewColumns.Columns[colTarget].OptionsFilter.AllowFilter = false;
			viewColumns.Columns[colTarget].FilterInfo = new ColumnFilterInfo();
			viewColumns.Columns[colTarget].ColumnEdit = repositoryItemTarget;
			viewColumns.Columns[colIndex].Visible = false;
			// The hidden index column, sorted ascending, keeps rows in column order whatever order
			// they were added in.
			viewColumns.Columns[colIndex].SortOrder = ColumnSortOrder.Ascending;
		}

		/// <summary>
		/// The details grid is fixed: no resizing, editing, sorting or filtering on any column.
		/// </summary>
		protected virtual void InitializeDetailsGrid()
		{
			gridDetails.DataSource = dtDetails;
			viewDetails.PopulateColumns(dtDetails);
			foreach (GridColumn col in viewDetails.Columns)
			{
				col.OptionsColumn.AllowSize = false;
				col.OptionsColumn.AllowEdit = false;
				col.OptionsColumn.FixedWidth = true;
				col.OptionsColumn.AllowSort = DefaultBoolean.False;
				col.OptionsFilter.AllowFilter = false;
			}
		}

		private string[] detailsColumnList()
		{
			return new string[] {
				"Data Type",
				"Collation",
				"Length",
				"Precision",
				"Scale",
				"Nullable",
				"Is Unique",
				"Is Primary",
				"Is Computed",
				"Is Identity",
				"Current Identity Seed",
				"Name",
				"Owner",
				"Data Type Owner",
				"Extended Properties"
			};
		}

		private void updateDetailsGridTimer_Tick(object sender, EventArgs e)
		{
			// Stopping first makes the timer one-shot, so each restart produces a single update.
			updateDetailsGridTimer.Stop();
			updateDetailsDataSource();
		}

		private void updateDetailsDataSource()
		{
			int rowHandle = viewColumns.FocusedRowHandle;
			// Handles that are not data rows, such as when the grid is empty, leave the details
			// unchanged.
			if (viewColumns.IsDataRow(rowHandle))
			{
				DataRow row = viewColumns.GetDataRow(rowHandle);
				string source = (string)row[colSource];
				// A target cell holding the None item's string instance means unmapped and is
				// passed on as null.
				string target = row[colTarget] == (object)GlossaryRes.None ? null : (string)row[colTarget];
				this.UpdateDetails(source, target);
			}
		}

		/// <summary>
		/// Rebuilds the details table inside BeginUpdate/EndUpdate so the grid repaints once; a
		/// null target is shown as an empty cell and still passed to the image and message methods.
		/// </summary>
		protected void UpdateDetails(string source, string target)
		{
			viewDetails.BeginUpdate();
			try
			{
				// The data comparison knows a column by its name: that is the one property shown.
				dtDetails.Rows.Clear();
				dtDetails.Rows.Add(this.GetPropertyRowForColumnDetails(source, target, "Name", source, target ?? String.Empty));
				lbInfo.Appearance.ImageIndex = ServiceManager.Images.GetImageIndex(this.GetCompatibilityImage(source, target));
				lbInfo.Text = this.GetCompatibilityMessage(source, target);
			}
			finally
			{
				viewDetails.EndUpdate();
			}
		}

		protected void SetModified()
		{
			modified = true;
			btReset.Enabled = true;
		}

		protected bool IsColumnsCompatible(string source, string target)
		{
			// Compatible only when the conversion flags contain neither Disallow nor Change; any
			// other flag combination still counts as compatible.
			return (typesTable.IsTypesCompatible(source, target) & (ConversionFlags.Disallow | ConversionFlags.Change)) == 0;
		}

		/// <summary>
		/// With no mouse button held, restarting the 50 ms timer merges rapid keyboard moves into
		/// one details update; while a button is down the update runs at once.
		/// </summary>
		protected void RestartUpdateTimer()
		{
			if (Control.MouseButtons == MouseButtons.None)
			{
				updateDetailsGridTimer.Stop();
				updateDetailsGridTimer.Start();
			}
			else
			{
				updateDetailsGridTimer_Tick(this, EventArgs.Empty);
			}
		}

		protected abstract bool CustomColumnMapped { get; }
		protected abstract int GetCompatibilityImage(string source, string target);
		protected abstract string GetCompatibilityMessage(string source, string target);
		#endregion

		#region Internal methods (UI)

		/// <summary>
		/// Builds the two-pane layout (mapping grid above the details grid), the button row and the
		/// source/target header, and wires the grid, button, editor and timer events.
		/// </summary>
		protected virtual void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.splitContainer = new DevExpress.XtraEditors.SplitContainerControl();
			this.gridColumns = new Devart.Shell.Controls.CustomGridControl();
			this.viewColumns = new Devart.Shell.Controls.CheckColumnGridView();
			this.lbColumns = new DevExpress.XtraEditors.LabelControl();
			this.gridDetails = new Devart.Shell.Controls.CustomGridControl();
			this.viewDetails = new Devart.Shell.Controls.CustomGridView();
			this.lbDetails = new DevExpress.XtraEditors.LabelControl();
			this.lbInfo = new DevExpress.XtraEditors.LabelControl();
			this.btCancel = new DevExpress.XtraEditors.SimpleButton();
			this.btOk = new DevExpress.XtraEditors.SimpleButton();
			this.btReset = new DevExpress.XtraEditors.SimpleButton();
			this.lbSeparator = new Devart.Controls.LineControl();
			this.dtColumns = new System.Data.DataTable();
			this.dtDetails = new System.Data.DataTable();
			this.bottomBorder = new Devart.Shell.Controls.BorderControl();
			this.repositoryItemTarget = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
			this.repositoryItemSource = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
			this.updateDetailsGridTimer = new System.Windows.Forms.Timer(this.components);
			this.tlpLayout = new System.Windows.Forms.TableLayoutPanel();
			this.tlpButtons = new System.Windows.Forms.TableLayoutPanel();
			this.ucSourceTarget = new Devart.SytaTor.Controls.SourceTargetPanelLarge();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
			this.splitContainer.Panel1.SuspendLayout();
			this.splitContainer.Panel2.SuspendLayout();
			this.splitContainer.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridColumns)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.viewColumns)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridDetails)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.viewDetails)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dtColumns)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dtDetails)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTarget)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSource)).BeginInit();
			this.tlpLayout.SuspendLayout();
			this.tlpButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// splitContainer
			// 
			this.splitContainer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.splitContainer.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.Panel2;
			this.splitContainer.Horizontal = false;
			this.splitContainer.Location = new System.Drawing.Point(8, 0);
			this.splitContainer.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
			this.splitContainer.Name = "splitContainer";
			// 
			// splitContainer.Panel1
			// 
			this.splitContainer.Panel1.Controls.Add(this.gridColumns);
			this.splitContainer.Panel1.Controls.Add(this.lbColumns);
			this.splitContainer.Panel1.Location = new System.Drawing.Point(0, 0);
			this.splitContainer.Panel1.MinSize = 126;
			this.splitContainer.Panel1.Name = "";
			this.splitContainer.Panel1.Size = new System.Drawing.Size(636, 217);
			this.splitContainer.Panel1.TabIndex = 0;
			// 
			// splitContainer.Panel2
			// 
			this.splitContainer.Panel2.Controls.Add(this.gridDetails);
			this.splitContainer.Panel2.Controls.Add(this.lbDetails);
			this.splitContainer.Panel2.Location = new System.Drawing.Point(0, 222);
			this.splitContainer.Panel2.MinSize = 95;
			this.splitContainer.Panel2.Name = "";
			this.splitContainer.Panel2.Size = new System.Drawing.Size(636, 147);
			this.splitContainer.Panel2.TabIndex = 1;
			this.splitContainer.Size = new System.Drawing.Size(636, 369);
			this.splitContainer.SplitterPosition = 147;
			this.splitContainer.TabIndex = 2;
			// 
			// gridColumns
			// 
			this.gridColumns.CurrentPageOffset = 0;
			this.gridColumns.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridColumns.EditImmediatelly = false;
			this.gridColumns.Location = new System.Drawing.Point(0, 17);
			this.gridColumns.MainView = this.viewColumns;
			this.gridColumns.Name = "gridColumns";
			this.gridColumns.PopupMenu = null;
			this.gridColumns.Size = new System.Drawing.Size(636, 200);
			this.gridColumns.TabIndex = 0;
			this.gridColumns.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
			this.viewColumns});
			// 
			// viewColumns
			// 
			this.viewColumns.AllowEditorNullInput = false;
			this.viewColumns.AllowReorderingDuringCustomization = false;
			this.viewColumns.AlwaysShowHint = true;
			this.viewColumns.BestFitMaxColumnsCount = ((ushort)(0));
			this.viewColumns.CustomizationHelpKeyword = "Devart.Shell.VisibleColumns";
			this.viewColumns.DoubleClickSupressesClick = false;
			this.viewColumns.GridControl = this.gridColumns;
			this.viewColumns.HorzScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Never;
			this.viewColumns.KeepSelection = false;
			this.viewColumns.Name = "viewColumns";
			this.viewColumns.OptionsBehavior.AllowIncrementalSearch = true;
			this.viewColumns.OptionsBehavior.EditorShowMode = DevExpress.Utils.EditorShowMode.MouseDown;
			this.viewColumns.OptionsCustomization.AllowColumnMoving = false;
			this.viewColumns.OptionsCustomization.AllowFilter = false;
			this.viewColumns.OptionsCustomization.AllowGroup = false;
			this.viewColumns.OptionsMenu.EnableColumnMenu = false;
			this.viewColumns.OptionsMenu.EnableFooterMenu = false;
			this.viewColumns.OptionsMenu.EnableGroupPanelMenu = false;
			this.viewColumns.OptionsSelection.EnableAppearanceFocusedCell = false;
			this.viewColumns.OptionsView.RowAutoHeight = true;
			this.viewColumns.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
			this.viewColumns.OptionsView.ShowGroupPanel = false;
			this.viewColumns.OptionsView.ShowIndicator = false;
			this.viewColumns.OptionsFind.AllowFindPanel = true;
			this.viewColumns.OptionsFind.AlwaysVisible = true;
			this.viewColumns.OptionsFind.ShowFindButton = false;
			this.viewColumns.OptionsFind.FindFilterColumns = columnSource + ";" + columnTarget;
			this.viewColumns.RowHeight = 20;
			this.viewColumns.SimulateMultiCheck = true;
			this.viewColumns.UseGdiPlusPainter = false;
			this.viewColumns.SelectionChanged += new DevExpress.Data.SelectionChangedEventHandler(this.viewColumns_SelectionChanged);
			this.viewColumns.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.viewColumns_CellValueChanged);
			// 
			// lbColumns
			// 
			this.lbColumns.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
			this.lbColumns.Dock = System.Windows.Forms.DockStyle.Top;
			this.lbColumns.Location = new System.Drawing.Point(0, 0);
			this.lbColumns.Margin = new System.Windows.Forms.Padding(0);
			this.lbColumns.Name = "lbColumns";
			this.lbColumns.Padding = new System.Windows.Forms.Padding(0, 0, 0, 4);
			this.lbColumns.Size = new System.Drawing.Size(148, 17);
			this.lbColumns.TabIndex = 1;
			this.lbColumns.Text = "Select columns for comparison:";
			// 
			// gridDetails
			// 
			this.gridDetails.CurrentPageOffset = 0;
			this.gridDetails.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridDetails.EditImmediatelly = false;
			this.gridDetails.Location = new System.Drawing.Point(0, 17);
			this.gridDetails.MainView = this.viewDetails;
			this.gridDetails.Name = "gridDetails";
			this.gridDetails.PopupMenu = null;
			this.gridDetails.Size = new System.Drawing.Size(636, 130);
			this.gridDetails.TabIndex = 1;
			this.gridDetails.UseDisabledStatePainter = false;
			this.gridDetails.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
			this.viewDetails});
			// 
			// viewDetails
			// 
			this.viewDetails.AllowEditorNullInput = false;
			this.viewDetails.AllowReorderingDuringCustomization = false;
			this.viewDetails.AlwaysShowHint = true;
			this.viewDetails.BestFitMaxColumnsCount = ((ushort)(0));
			this.viewDetails.CustomizationHelpKeyword = "Devart.Shell.VisibleColumns";
			this.viewDetails.DoubleClickSupressesClick = false;
			this.viewDetails.GridControl = this.gridDetails;
			this.viewDetails.KeepSelection = false;
			this.viewDetails.Name = "viewDetails";
			this.viewDetails.OptionsBehavior.AllowIncrementalSearch = true;
			this.viewDetails.OptionsBehavior.EditorShowMode = DevExpress.Utils.EditorShowMode.MouseDown;
			this.viewDetails.OptionsCustomization.AllowColumnMoving = false;
			this.viewDetails.OptionsCustomization.AllowFilter = false;
			this.viewDetails.OptionsCustomization.AllowGroup = false;
			this.viewDetails.OptionsMenu.EnableColumnMenu = false;
			this.viewDetails.OptionsMenu.EnableFooterMenu = false;
			this.viewDetails.OptionsMenu.EnableGroupPanelMenu = false;
			this.viewDetails.OptionsSelection.EnableAppearanceFocusedCell = false;
			this.viewDetails.OptionsSelection.EnableAppearanceFocusedRow = false;
			this.viewDetails.OptionsSelection.MultiSelect = true;
			this.viewDetails.OptionsView.RowAutoHeight = true;
			this.viewDetails.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
			this.viewDetails.OptionsView.ShowGroupPanel = false;
			this.viewDetails.OptionsView.ShowIndicator = false;
			this.viewDetails.RowHeight = 20;
			this.viewDetails.UseGdiPlusPainter = false;
			this.viewDetails.RowCellStyle += new DevExpress.XtraGrid.Views.Grid.RowCellStyleEventHandler(this.viewDetails_RowCellStyle);
			// 
			// lbDetails
			// 
			this.lbDetails.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
			this.lbDetails.Dock = System.Windows.Forms.DockStyle.Top;
			this.lbDetails.Location = new System.Drawing.Point(0, 0);
			this.lbDetails.Name = "lbDetails";
			this.lbDetails.Padding = new System.Windows.Forms.Padding(0, 0, 0, 4);
			this.lbDetails.Size = new System.Drawing.Size(78, 17);
			this.lbDetails.TabIndex = 2;
			this.lbDetails.Text = "Columns details:";
			// 
			// lbInfo
			// 
			this.lbInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.lbInfo.Appearance.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
			this.lbInfo.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Default;
			this.lbInfo.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftTop;
			this.lbInfo.Location = new System.Drawing.Point(8, 377);
			this.lbInfo.Margin = new System.Windows.Forms.Padding(8);
			this.lbInfo.Name = "lbInfo";
			this.lbInfo.Size = new System.Drawing.Size(636, 0);
			this.lbInfo.TabIndex = 1;
			// 
			// btCancel
			// 
			this.btCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(569, 8);
			this.btCancel.Margin = new System.Windows.Forms.Padding(0);
			this.btCancel.Name = "btCancel";
			this.btCancel.Size = new System.Drawing.Size(75, 25);
			this.btCancel.TabIndex = 4;
			// 
			// btOk
			// 
			this.btOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btOk.Location = new System.Drawing.Point(486, 8);
			this.btOk.Margin = new System.Windows.Forms.Padding(0, 0, 8, 0);
			this.btOk.Name = "btOk";
			this.btOk.Size = new System.Drawing.Size(75, 25);
			this.btOk.TabIndex = 3;
			this.btOk.Click += new System.EventHandler(this.btOk_Click);
			// 
			// btReset
			// 
			this.btReset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btReset.Enabled = false;
			this.btReset.Location = new System.Drawing.Point(8, 8);
			this.btReset.Margin = new System.Windows.Forms.Padding(0);
			this.btReset.Name = "btReset";
			this.btReset.Size = new System.Drawing.Size(75, 25);
			this.btReset.TabIndex = 2;
			this.btReset.Text = "&Reset";
			this.btReset.Click += new System.EventHandler(this.btReset_Click);
			// 
			// lbSeparator
			// 
			this.lbSeparator.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.lbSeparator.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
			this.lbSeparator.LineLocation = Devart.Controls.LineLocation.Top;
			this.lbSeparator.LineVisible = true;
			this.lbSeparator.Location = new System.Drawing.Point(8, 408);
			this.lbSeparator.Name = "lbSeparator";
			this.lbSeparator.Size = new System.Drawing.Size(358, 2);
			this.lbSeparator.TabIndex = 0;
			// 
			// dtColumns
			// 
			this.dtColumns.Locale = new System.Globalization.CultureInfo("");
			// 
			// dtDetails
			// 
			this.dtDetails.Locale = new System.Globalization.CultureInfo("");
			// 
			// bottomBorder
			// 
			this.bottomBorder.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.bottomBorder.Location = new System.Drawing.Point(0, 481);
			this.bottomBorder.Name = "bottomBorder";
			this.bottomBorder.Size = new System.Drawing.Size(652, 1);
			this.bottomBorder.TabIndex = 6;
			// 
			// repositoryItemTarget
			// 
			this.repositoryItemTarget.AllowHtmlDraw = DevExpress.Utils.DefaultBoolean.True;
			this.repositoryItemTarget.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.repositoryItemTarget.Name = "repositoryItemTarget";
			this.repositoryItemTarget.Enter += new System.EventHandler(this.repositoryItemTarget_Enter);
			// 
			// repositoryItemSource
			// 
			this.repositoryItemSource.AllowHtmlDraw = DevExpress.Utils.DefaultBoolean.True;
			this.repositoryItemSource.Name = "repositoryItemSource";
			// 
			// updateDetailsGridTimer
			// 
			this.updateDetailsGridTimer.Interval = 50;
			this.updateDetailsGridTimer.Tick += new System.EventHandler(this.updateDetailsGridTimer_Tick);
			// 
			// tlpLayout
			// 
			this.tlpLayout.ColumnCount = 1;
			this.tlpLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tlpLayout.Controls.Add(this.splitContainer, 0, 0);
			this.tlpLayout.Controls.Add(this.lbInfo, 0, 1);
			this.tlpLayout.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tlpLayout.Location = new System.Drawing.Point(0, 96);
			this.tlpLayout.Name = "tlpLayout";
			this.tlpLayout.RowCount = 2;
			this.tlpLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tlpLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tlpLayout.Size = new System.Drawing.Size(652, 385);
			this.tlpLayout.TabIndex = 5;
			// 
			// tlpButtons
			// 
			this.tlpButtons.AutoSize = true;
			this.tlpButtons.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tlpButtons.ColumnCount = 3;
			this.tlpButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tlpButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tlpButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tlpButtons.Controls.Add(this.btReset, 0, 0);
			this.tlpButtons.Controls.Add(this.btCancel, 2, 0);
			this.tlpButtons.Controls.Add(this.btOk, 1, 0);
			this.tlpButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.tlpButtons.Location = new System.Drawing.Point(0, 482);
			this.tlpButtons.Margin = new System.Windows.Forms.Padding(0);
			this.tlpButtons.Name = "tlpButtons";
			this.tlpButtons.Padding = new System.Windows.Forms.Padding(8, 8, 8, 0);
			this.tlpButtons.RowCount = 1;
			this.tlpButtons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tlpButtons.Size = new System.Drawing.Size(652, 33);
			this.tlpButtons.TabIndex = 3;
			// 
			// ucSourceTarget
			// 
			this.ucSourceTarget.AutoSize = true;
			this.ucSourceTarget.Dock = System.Windows.Forms.DockStyle.Top;
			this.ucSourceTarget.Location = new System.Drawing.Point(0, 8);
			this.ucSourceTarget.Margin = new System.Windows.Forms.Padding(4);
			this.ucSourceTarget.Name = "pnSourceTarget";
			this.ucSourceTarget.Size = new System.Drawing.Size(652, 70);
			this.ucSourceTarget.SourceDatabase = "";
			this.ucSourceTarget.SourceServer = "";
			this.ucSourceTarget.TabIndex = 7;
			this.ucSourceTarget.TargetDatabase = "";
			this.ucSourceTarget.TargetServer = "";
			// 
			// DatabaseComparisonCustomColumnMappingForm
			// 
			this.AcceptButton = this.btOk;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.CancelButton = this.btCancel;
			this.ClientSize = new System.Drawing.Size(652, 523);
			this.Controls.Add(this.tlpLayout);
			this.Controls.Add(this.bottomBorder);
			this.Controls.Add(this.tlpButtons);
			this.Controls.Add(this.ucSourceTarget);
			this.Margin = new System.Windows.Forms.Padding(4);
			this.MinimumSize = new System.Drawing.Size(600, 488);
			this.Name = "DatabaseComparisonCustomColumnMappingForm";
			this.Padding = new System.Windows.Forms.Padding(0, 8, 0, 8);
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Column Mapping";
			this.splitContainer.Panel1.ResumeLayout(false);
			this.splitContainer.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
			this.splitContainer.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gridColumns)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.viewColumns)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridDetails)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.viewDetails)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dtColumns)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dtDetails)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTarget)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSource)).EndInit();
			this.tlpLayout.ResumeLayout(false);
			this.tlpButtons.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		/// <summary>
		/// Replaces the designer's literal texts with resource strings; it must run after
		/// InitializeComponent.
		/// </summary>
		protected virtual void InitializeStrings()
		{
			this.btReset.Text = CompareRes.DatabaseComparisonCustomColumnMappingForm_btReset_Text;
			this.lbColumns.Text = CompareRes.DatabaseComparisonCustomColumnMappingForm_lbColumns_Text;
			this.lbDetails.Text = CompareRes.DatabaseComparisonCustomColumnMappingForm_lbDetails_Text;
			this.Text = CompareRes.DatabaseComparisonCustomColumnMappingForm_this_Text;
		}
		#endregion

		#region Event Handlers

		private void viewColumns_CellValueChanged(object sender, CellValueChangedEventArgs e)
		{
			SetModified();
		}

		/// <summary>
		/// Empty here; the button's DialogResult of OK closes the dialog in any case.
		/// </summary>
		protected virtual void btOk_Click(object sender, EventArgs e)
		{
		}

		private void btReset_Click(object sender, EventArgs e)
		{
			// The comparison is cast to DatabaseComparison, so this reset works only for that
			// implementation; the remapped copy replaces the temporary object before the grid is
			// refilled.
			comparisonObjectTemp = ((DatabaseComparison)dataComparison).MapComparisonObject(comparisonObjectTemp);
			FillColumnsGrid();
			SetModified();
			// Refreshes the include header check state after the rows are replaced.
			viewColumns.UpdateCheckStates(viewColumns.Columns[colInclude]);
			// After a reset the mapping is no longer custom, so Reset stays disabled until the
			// next edit.
			btReset.Enabled = customMapped = false;
		}

		private System.Collections.Generic.List<string> tableColumns = new List<string>();

		private System.ComponentModel.IContainer components;
		protected IIocContainer container;
		protected DevExpress.XtraEditors.SplitContainerControl splitContainer;
		private DevExpress.XtraEditors.LabelControl lbColumns;
		private DevExpress.XtraEditors.SimpleButton btCancel;
		private DevExpress.XtraEditors.SimpleButton btOk;
		protected DevExpress.XtraEditors.SimpleButton btReset;
		private Devart.Controls.LineControl lbSeparator;
		protected DevExpress.XtraEditors.LabelControl lbInfo;
		private DevExpress.XtraEditors.LabelControl lbDetails;
		private Devart.SytaTor.Controls.SourceTargetPanelLarge ucSourceTarget;
		private SourceTargetPanelLargePresenter sourceTargetPresenter;
		private Devart.Shell.Controls.BorderControl bottomBorder;
		private System.Windows.Forms.Timer updateDetailsGridTimer;
		private Devart.Shell.Controls.CustomGridControl gridColumns;
		protected Devart.Shell.Controls.CheckColumnGridView viewColumns;
		private Devart.Shell.Controls.CustomGridControl gridDetails;
		private Devart.Shell.Controls.CustomGridView viewDetails;
		protected System.Data.DataTable dtColumns;
		protected System.Data.DataTable dtDetails;
		protected IComparisonObject comparisonObjectOriginal;
		protected IComparisonObject comparisonObjectTemp;
		protected IStorageComparison dataComparison;
		protected System.Windows.Forms.TableLayoutPanel tlpLayout;
		private System.Windows.Forms.TableLayoutPanel tlpButtons;

		protected DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox repositoryItemTarget;
		protected DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox repositoryItemSource;

		/// <summary>
		/// These lists hold the columns without a counterpart; targetUnMappedColumns must be filled
		/// before a target cell is entered, because the dropdown iterates it.
		/// </summary>
		protected List<string> sourceUnMappedColumns;
		protected List<string> targetUnMappedColumns;
		protected IDictionary<string, string> excludedByOptionsColumnsTemp;
		protected bool modified;
		protected bool customMapped;
		protected TypesCompatibility typesTable;
		protected ISchemaObjectNameConverter nameConverter;

		/// <summary>
		/// Rebuilds the dropdown on each entry: None (only when a real column is selected), then
		/// the current choice, then every unmapped target column with its icon computed against the
		/// focused row's source. For example, source Id mapped to Id with unmapped Code gives None,
		/// Id, Code.
		/// </summary>
		private void repositoryItemTarget_Enter(object sender, EventArgs e)
		{
			ComboBoxEdit comboBox = (ComboBoxEdit)sender;
			ImageComboBoxItem selectedItem = (ImageComboBoxItem)comboBox.SelectedItem;
			comboBox.Properties.Items.Clear();

			if (selectedItem.Value != (object)GlossaryRes.None)
			{
				comboBox.Properties.Items.Add(CreateNoneItem());
				string value = (string)selectedItem.Value;
				selectedItem.Description = this.FormatItemText(value, false);
			}
			comboBox.Properties.Items.Add(selectedItem);

			DataRow row = viewColumns.GetDataRow(viewColumns.FocusedRowHandle);
			string focusedColumn = row[colSource] as string;

			foreach (string column in targetUnMappedColumns)
			{
				comboBox.Properties.Items.Add(CreateColumnItem(focusedColumn, column, false));
			}
		}

		private void viewColumns_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			RestartUpdateTimer();
		}

		/// <summary>
		/// In the source and target cells, bolds both cells of a details row when their texts
		/// differ, for example int against bigint.
		/// </summary>
		private void viewDetails_RowCellStyle(object sender, RowCellStyleEventArgs e)
		{
			if (e.Column.FieldName == columnSource || e.Column.FieldName == columnTarget)
			{
				DataRow row = ((GridView)sender).GetDataRow(e.RowHandle);
				if (String.Compare(row[columnSource].ToString(), row[columnTarget].ToString()) != 0)
					e.Appearance.FontStyleDelta = FontStyle.Bold;
			}
		}
		#endregion

		protected KeyColumnSpecimen CustomKeyColumnSpecimen = new KeyColumnSpecimen("Columns", true);
	}
}
