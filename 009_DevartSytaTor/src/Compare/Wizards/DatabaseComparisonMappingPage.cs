/*
 * Shows the mapped comparison objects in a check-column grid backed by a local DataTable, and
 * turns toolbar, context-menu, double-click and hyperlink actions into events whose subscribers do
 * the actual mapping work. Rows come in through FillGrid or AddGridItem, which use the overridable
 * FillNewRow to fill each row. Filtering has two parts: the toolbar filter buttons set bit flags
 * in mappingFilter, and edFilter supplies the text. edFilter_ApplyFilter joins both into one grid
 * filter string through CreateFilterString, BuildFilterString and AppendBoolFilter. The hidden
 * ColumnCachedInclude holds a bool copy of each object's IncludeInComparison so that the filter
 * string can test it, and that copy is refreshed before filtering and on check changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Collections;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Popup;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraBars;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.Base;
using Devart.Shell;
using Devart.Shell.Common.Utils;
using Devart.Shell.Controls;
using Devart.Shell.Wizards;
using Devart.SytaTor;
using Devart.SytaTor.Utils;
using Devart.SytaTor.Compare;
using Devart.SytaTor.Compare.Model;
using Devart.Windows.Forms.XtraBars;
using Devart.Shell.UI.XtraBars;
using Devart.Windows.Forms.Utils;
using Devart.Windows.Forms.XtraEditors;
using Devart.Windows.Forms.Data;
using Devart.Windows.Forms.XtraGrid.Views.Grid;

namespace Devart.SytaTor.Compare.Wizards
{
  #region class DatabaseComparisonMappingPage

  public partial class DatabaseComparisonMappingPage : WizardPage
  {
    #region Public constants

    /// <summary>
    /// Grid field names. FillNewRow stores the comparison object itself in ColumnInclude and its
    /// IncludeInComparison value in ColumnCachedInclude. This class never fills ColumnValid,
    /// ColumnAutoMapped or ColumnFullyMapped; BuildFilterString only reads them through filter
    /// expressions.
    /// </summary>
    public const string ColumnInclude = "columnInclude";
    public const string ColumnObjectName = "columnObjectName";
    public const string ColumnColumns = "columnColumns";
    public const string ColumnCachedInclude = "columnCachedInclude";
    public const string ColumnValid = "columnValidity";
    public const string ColumnAutoMapped = "columnAutoMapped";
    public const string ColumnFullyMapped = "columnFullyMapped";

    /// <summary>
    /// Command names for EnableToolBarButton. In this class only the filter, map, unmap, refresh
    /// and restore names are handled there; any other name, including the custom query, where
    /// filter and map owners names, throws.
    /// </summary>
    public const string CmdRefresh = "biRefresh";
    public const string CmdMapTables = "biMapTables";
    public const string CmdUnmapTables = "biUnmapTables";
    public const string CmdCustomQuery = "biCustomQuery";
    public const string CmdRestore = "biRestore";
    public const string CmdWhereFilter = "biWhereFilter";
    public const string CmdFilter = "biFilter";
    public const string CmdMapOwners = "biMapOwners";

    #endregion Public constants

    #region Events

    /// <summary>
    /// Events raised by the page; the page does no mapping work itself. MapColumns comes from a
    /// double-click on the columns cell or from the column-mapping menu item. The two
    /// comparison-key events fire only through PerformComparisonKeyChanging and
    /// PerformComparisonKeyChanged.
    /// </summary>
    public event EventHandler MapColumns;
    public event ChangingEventHandler ComparisonKeyChanging;
    public event EventHandler ComparisonKeyChanged;

    /// <summary>
    /// Raised by the toolbar buttons. MapTablesClick is also raised by the hyperlink in lbMessage.
    /// </summary>
    public event EventHandler Refresh;
    public event EventHandler ResetClick;
    public event EventHandler MapTablesClick;
    public event EventHandler UnMapTablesClick;

    /// <summary>
    /// Raised by context-menu items and by a double-click on the object name cell. ObjectMapClick
    /// is raised by OnMapObject.
    /// </summary>
    public event EventHandler UnMapAllInvalidClick;
    public event EventHandler UnMapAllButThisClick;
    public event EventHandler ObjectMapClick;

    #endregion Events

    #region Properties

    /// <summary>
    /// Reads the ColumnColumns cell of the focused row. It returns null when no row is focused or
    /// when the cell does not hold an IComparisonObject.
    /// </summary>
    public IComparisonObject SelectedComparisonObject
    {
      get
      {
        DataRow dataRow = gridView.GetDataRow(gridView.FocusedRowHandle);
        IComparisonObject compareObject = null;
        if (dataRow != null)
          compareObject = dataRow[ColumnColumns] as IComparisonObject;
        return compareObject;
      }
      // The setter only forwards to SelectObject, which does nothing in this class.
      set { SelectObject(value); }
    }

    public DProgressBarControl ProgressBar
    {
      get { return progressBar; }
    }

    public CheckColumnGridView GridView
    {
      get { return gridView; }
    }

    /// <summary>
    /// Auto-property with its own storage, separate from the protected sourceToTarget field.
    /// </summary>
    public bool SourceToTarget { get; set; }

    public DataTable DataTable
    {
      get { return dataTable; }
    }

    public bool ViewObjectsFullName { get; set; }

    protected IContainer Components
    {
      get { return components; }
    }

    protected BarManager BarManager
    {
      get { return barManager; }
    }

    protected DevExpress.XtraBars.Bar ToolBar
    {
      get { return toolBar; }
    }

    /// <summary>
    /// Shown by UpdateFilteredResult when the table has no rows. Subclasses can override it to
    /// change the wording.
    /// </summary>
    protected virtual string ObjectsNotFoundLabelText
    {
      get
      {
        return Devart.SytaTor.CompareRes.DatabaseComparisonMappingPage_lbLoading_Text;
      }
    }

    /// <summary>
    /// Appended to the not-found text only while the map button is enabled.
    /// </summary>
    protected virtual string ManualMapLabelText
    {
      get { return CompareSR.YouCanMapManually; }
    }

    #endregion Properties

    /// <summary>
    /// The DataTable is built before InitializeComponent and InitializeGrid, because InitializeGrid
    /// binds to it, populates the grid columns from it and then looks those columns up by name.
    /// </summary>
    public DatabaseComparisonMappingPage(IWizard wizard)
      : base(wizard)
    {
      parentWizard = wizard;

      this.dataTable = new DataTable("mapping");
      // An invariant locale keeps string comparisons and expression parsing in the table
      // independent of the user's culture.
      this.dataTable.Locale = System.Globalization.CultureInfo.InvariantCulture;
      // Typed object because the row stores the comparison object itself here, not a plain bool.
      this.dataTable.Columns.Add(ColumnInclude, typeof(object));
      this.dataTable.Columns.Add(ColumnObjectName, typeof(string));
      this.dataTable.Columns.Add(ColumnColumns, typeof(object));
      this.dataTable.Columns.Add(ColumnCachedInclude, typeof(bool));
      this.dataTable.Columns.Add(ColumnValid, typeof(bool));
      this.dataTable.Columns.Add(ColumnAutoMapped, typeof(bool));
      this.dataTable.Columns.Add(ColumnFullyMapped, typeof(bool));

      // These captions are copied onto the visible grid columns at the end of InitializeGrid.
      this.dataTable.Columns[ColumnObjectName].Caption = Devart.SytaTor.CompareSR.DatabaseComparisonMappingPage_ColumnObjectName; // Table/View
      this.dataTable.Columns[ColumnColumns].Caption = Devart.SytaTor.CompareSR.DatabaseComparisonMappingPage_ColumnsInComparison; // Columns in comparison

      InitializeComponent();

      // Must run after InitializeComponent: it replaces the literal captions set there with
      // resource strings.
      InitializeStrings();
      
      // Dispose disposes this container, so anything added here is released together with the
      // page.
      components.Add(barManager);
      components.Add(barManager.Controller);
      components.Add(popupMenu);
      components.Add(gridView);

      barManager.Images = Devart.Shell.ServiceManager.Images.ImageList;
      barDockControl1.Height = Devart.Shell.ServiceManager.Images.ImageSize.Height;

      // Image identifiers are looked up in the shared image list. The identifier used for biFilter
      // is also the one UpdateFilteredResult puts back when rows are visible or no flag filter is
      // active.
      biRefresh.ImageIndex = Devart.Shell.ServiceManager.Images.GetImageIndex(43);
      biFilter.ImageIndex = Devart.Shell.ServiceManager.Images.GetImageIndex(1700);
      biMapTables.ImageIndex = Devart.Shell.ServiceManager.Images.GetImageIndex(1811);
      biUnmapTables.ImageIndex = Devart.Shell.ServiceManager.Images.GetImageIndex(1812);
      biRestore.ImageIndex = Devart.Shell.ServiceManager.Images.GetImageIndex(9);
      lbMessage.Appearance.ImageList = Devart.Shell.ServiceManager.Images.ImageList;
      lbMessage.Appearance.ImageIndex = Devart.Shell.ServiceManager.Images.GetImageIndex(22);

      // biFilter_Click casts e.Item.Tag to MappingFilterState, so every button wired to it needs
      // one of these tags. The starting state None matches the designer setting biFilterAll.Down
      // to true.
      biFilterAll.Tag = MappingFilterState.None;
      biFilterValid.Tag = MappingFilterState.ValidMappings;
      biFilterInvalid.Tag = MappingFilterState.InvalidMappings;
      biFilterAutoMapped.Tag = MappingFilterState.AutoMapped;
      biFilterUserMapped.Tag = MappingFilterState.UserMapped;
      biFilterFullyMapped.Tag = MappingFilterState.FullyMapped;
      biFilterPartiallyMapped.Tag = MappingFilterState.PartiallyMapped;
      biFilterIncluded.Tag = MappingFilterState.Included;
      biFilterExcluded.Tag = MappingFilterState.Excluded;
      mappingFilter = MappingFilterState.None;

      // The popup menu reuses the toolbar button image indexes, so the image assignments above
      // must come first.
      InitializeGrid();
      InitializePopupMenu();

      // Registers the page in the wizard's property store under this key.
      wizard.SetProperty("PageComparisonMapping", this);

      lbLoading.BackColor = ServiceManager.VisualStyle.GetColor(SkinColors.MainPanel);
      lbLoading.ForeColor = ServiceManager.VisualStyle.GetColor(SkinColors.AlertingControl);
    }

    #region Overridden Methods

    /// <summary>
    /// Disposing components also releases what the constructor added to it, such as the bar manager
    /// and the grid view.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
        components = null;
      }
      base.Dispose(disposing);
    }

    #endregion Overridden Methods

    #region Public Methods

    /// <summary>
    /// The grid is detached and BeginLoadData is used during the bulk reload so the view does not
    /// react row by row. The finally block reattaches the grid even if a row fails. Objects marked
    /// Unmapped are skipped, and a null list leaves the table empty.
    /// </summary>
    public void FillGrid(IList<IComparisonObject> comparisonObjects)
    {
      gridControl.Focus();
      gridControl.DataSource = null;
      dataTable.BeginLoadData();
      try
      {
        dataTable.Rows.Clear();
        if (comparisonObjects != null)
          for (int i = 0; i < comparisonObjects.Count; i++)
            if (!comparisonObjects[i].Unmapped)
              AddGridItem(comparisonObjects[i], false);
      }
      finally
      {
        dataTable.EndLoadData();
        gridControl.DataSource = dataTable;
      }
      // Marks every loaded row Unchanged, so the reload does not count as an edit.
      dataTable.AcceptChanges();

      // Columns[0] is ColumnInclude, the first column added to the table, so the first column
      // becomes the check column.
      gridView.AddCheckColumn(gridView.Columns[0]);
    }

    /// <summary>
    /// Does something only while the comparison is still running: it shows the cancel-wait text and
    /// hides the progress bar.
    /// </summary>
    public void LoadState(IStorageComparison comparison)
    {
      if (comparison.IsRunning)
      {
        ShowLoadingText(Devart.SytaTor.CompareSR.WaitWhileCancellingMapping);
        progressBar.Visible = false;
      }
    }

    /// <summary>
    /// Virtual so subclasses can add their own command names; this version throws ArgumentException
    /// for any name outside its switch.
    /// </summary>
    public virtual void EnableToolBarButton(string buttonName, bool enabled)
    {
      switch (buttonName)
      {
        case CmdFilter:
          biFilter.Enabled = enabled;
          break;
        case CmdMapTables:
          biMapTables.Enabled = enabled;
          break;
        case CmdRefresh:
          biRefresh.Enabled = enabled;
          break;
        case CmdRestore:
          biRestore.Enabled = enabled;
          break;
        case CmdUnmapTables:
          biUnmapTables.Enabled = enabled;
          break;

        default:
          throw new ArgumentException("Unknown button name.");
      }
    }

    /// <summary>
    /// A positive count is wrapped in href tags, so lbMessage, which allows HTML, shows a link;
    /// clicking it goes through lbMessage_HyperlinkClick to the map-tables event. Zero or a
    /// negative count is shown as plain text with the default cursor.
    /// </summary>
    public void DisplayNumberOfUnmappedObjects(int number)
    {
      string msg = string.Format(Devart.SytaTor.CompareSR.DataComparisonMappingPage__UnmappedObjects, number);
      if (number > 0)
      {
        lbMessage.Text = "<href>" + msg + "</href>";
      }
      else
      {
        lbMessage.Text = msg;
        lbMessage.Cursor = Cursors.Default;
      }
      lbMessage.Visible = true;
    }

    public void UpdateFilter()
    {
      edFilter.UpdateFilter();            
      UpdateFilteredResult();
    }

    public void UpdateTableFocus()
    {
      gridView.Focus();
    }

    /// <summary>
    /// With rows present, the cached include values are refreshed first so an include/exclude
    /// filter sees current states. If the filter then leaves no visible rows, the "all hidden" text
    /// is shown, and the filter glyph is switched only when flag filters are active. For example,
    /// with 10 rows, a text filter that hides them all and mappingFilter None, the glyph stays the
    /// same and only the text appears.
    /// </summary>
    public void UpdateFilteredResult()
    {
      if (dataTable.Rows.Count > 0)
      {
        UpdateIncludedForFilter();

        int imageIndex = Devart.Shell.ServiceManager.Images.GetImageIndex(1700);

        if (gridView.RowCount > 0)
          HideLoadingText();
        else
        {
          if (mappingFilter != MappingFilterState.All && mappingFilter != MappingFilterState.None)
            imageIndex = Devart.Shell.ServiceManager.Images.GetImageIndex(1711);
          ShowLoadingText(CommonServicesSR.AllObjectsHidden);
        }
        biFilter.ImageIndex = imageIndex;
      }
      else
      {
        lbLoading.Text = ObjectsNotFoundLabelText;
        if (biMapTables.Enabled)
          lbLoading.Text += Environment.NewLine + this.ManualMapLabelText;
      }
    }

    /// <summary>
    /// Clears the rows and then calls UpdateFilter. Because the table is now empty,
    /// UpdateFilteredResult takes its not-found branch, while the label stays hidden from the
    /// HideLoadingText call.
    /// </summary>
    public void BeginMapping()
    {
      HideLoadingText();
      this.ProgressBar.Position = 0;
      dataTable.Rows.Clear();
      this.gridControl.Update();
      UpdateFilter();
    }

    /// <summary>
    /// Re-enables the grid and the wizard's Finish button. Passing 0 makes the message show the
    /// count as plain text, without a link.
    /// </summary>
    public void EndMapping()
    {
      this.ProgressBar.Visible = false;
      this.gridControl.Enabled = true;
      UpdateButtons();
      Wizard.SetButtonsState(WizardButtons.Finish, true);
      DisplayNumberOfUnmappedObjects(0);
    }

    /// <summary>
    /// The base version reports every row as valid. As a result, AddDataRow collects nothing and
    /// ExcludeAllButThis unchecks every unselected row; subclasses override it to change both.
    /// </summary>
    protected virtual bool Validity(DataRow dataRow, bool invalidOnly)
    {
      return true;
    }

    /// <summary>
    /// Collects rows for which Validity returns false. The first such row sets both handles,
    /// replacing the -1 that means none yet. Each later row with a smaller handle lowers
    /// futureRowHandle by one. For example, calls with row 5 and then row 2 leave selectedRowHandle
    /// at 5 and futureRowHandle at 4.
    /// </summary>
    public void AddDataRow(int row, IList<DataRow> dataRows, bool invalidOnly, ref int selectedRowHandle, ref int futureRowHandle)
    {
      DataRow dataRow = this.gridView.GetDataRow(row);
      if (dataRow != null)
      {
        if (!Validity(dataRow, invalidOnly))
        {
          dataRows.Add(dataRow);
          if (selectedRowHandle == -1)
            selectedRowHandle = futureRowHandle = row;
          if (row < selectedRowHandle)
            futureRowHandle--;
        }        
      }
    }

    public void UpdateButtons()
    {
      base.UpdateButtons();
    }

    /// <summary>
    /// Searches only the rows the view currently shows, so rows hidden by the filter are not found.
    /// Only the first row whose ColumnColumns cell equals the object is removed.
    /// </summary>
    public void CutGridItem(IComparisonObject comparisonObject)
    {
      DataRow dataRow;
      for (int i = 0; i < gridView.RowCount; i++)
      {
        dataRow = gridView.GetDataRow(i);
        if (((IComparisonObject)(dataRow[ColumnColumns])).Equals(comparisonObject))
        {
          dataTable.Rows.Remove(dataRow);
          break;
        }
      }
    }

    /// <summary>
    /// The base version fills just the object and its include state; the other columns are left
    /// unset here for overrides to fill.
    /// </summary>
    protected virtual void FillNewRow(DataRow newRow, IComparisonObject comparisonObject)
    {
      newRow[ColumnInclude] = comparisonObject;
      newRow[ColumnCachedInclude] = comparisonObject.IncludeInComparison;
    }

    /// <summary>
    /// GetRowHandle converts the table index into a view handle. The two can differ because the
    /// grid sorts by object name. With navigate set, the new row is scrolled into view and becomes
    /// the only selected and focused row.
    /// </summary>
    public void AddGridItem(IComparisonObject comparisonObject, bool navigate)
    {
      DataRow dataRow = dataTable.NewRow();
      FillNewRow(dataRow, comparisonObject);
      dataTable.Rows.Add(dataRow);
      if (navigate)
      {
        int rowHandle = gridView.GetRowHandle(dataTable.Rows.Count - 1);
        gridView.MakeRowVisible(rowHandle, false);

        if (gridView.SelectedRowsCount > 0)
        {
          foreach (int selectedRow in gridView.GetSelectedRows())
            gridView.UnselectRow(selectedRow);
        }

        gridView.SelectRow(rowHandle);
        gridView.FocusedRowHandle = rowHandle;
      }
    }

    /// <summary>
    /// CloseEditor commits any pending cell edit first. The include value comes from the object
    /// passed in but is written to the focused row, so callers must focus that object's row
    /// beforehand.
    /// </summary>
    public virtual void UpdateValidity(IComparisonObject compareObject)
    {
      gridView.CloseEditor();
      int rowHandle = gridView.FocusedRowHandle;
      DataRow dataRow = gridView.GetDataRow(rowHandle);
      dataRow[ColumnCachedInclude] = compareObject.IncludeInComparison;

      gridView.UpdateCheckStates(gridView.Columns[ColumnInclude]);

      UpdateButtons();
      UpdateFilter();
    }

    /// <summary>
    /// A null or empty text keeps the label's current text. BringToFront keeps the label above the
    /// grid layout it overlaps.
    /// </summary>
    public void ShowLoadingText(string text)
    {
      lbLoading.Visible = true;
      lbLoading.BringToFront();
      if (!string.IsNullOrEmpty(text))
        lbLoading.Text = text;
    }

    public void HideLoadingText()
    {
      lbLoading.Visible = false;
    }

    /// <summary>
    /// Only one overlay handle is kept; calling BeginWait again before EndWait replaces the stored
    /// handle. EndWait passes the field by ref so Close can update it.
    /// </summary>
    public void BeginWait()
    {
      waitOverlayControlHandle = WaitOverlayControl.Show(gridControl, 300);
    }

    public void EndWait()
    {
      WaitOverlayControl.Close(ref waitOverlayControlHandle);
    }

    /// <summary>
    /// This method "refreshes" the grid control. Do not apply any changes there!!!
    /// </summary>
    private void RefreshGrid()
    {
      // Setting the top row index away and back makes the view reposition its rows, without
      // touching data, selection or filter.
      if (gridControl != null)
      {
        int topRowIndex = gridView.TopRowIndex;
        gridView.TopRowIndex = -1;
        gridView.TopRowIndex = topRowIndex;
      }
    }

    #endregion Public Methods

    #region Handlers

    /// <summary>
    /// mappingFilter holds one flag for each side of four opposing pairs: included/excluded,
    /// valid/invalid, auto/user mapped and fully/partially mapped. "All" resets it to None and
    /// forces its own button back down, so clicking it a second time cannot uncheck it.
    /// </summary>
    private void biFilter_Click(object sender, ItemClickEventArgs e)
    {
      MappingFilterState tag = (MappingFilterState)e.Item.Tag;
      if (tag == MappingFilterState.None)
      {
        if (mappingFilter != tag)
        {
          biFilterAutoMapped.Down = biFilterExcluded.Down = biFilterIncluded.Down =
            biFilterInvalid.Down = biFilterUserMapped.Down = biFilterValid.Down =
            biFilterFullyMapped.Down = biFilterPartiallyMapped.Down = false;
          mappingFilter = tag;
          UpdateFilter();
        }

        if (!biFilterAll.Down)
          biFilterAll.Down = true;
      }
      else
      {
        // The flag opposite to the clicked one. The AutoMapped starting value is overwritten for
        // every tag assigned in the constructor.
        MappingFilterState uncheckedFilter = MappingFilterState.AutoMapped;
        if (tag == MappingFilterState.Excluded)
          uncheckedFilter = MappingFilterState.Included;
        else if (tag == MappingFilterState.Included)
          uncheckedFilter = MappingFilterState.Excluded;
        else if (tag == MappingFilterState.ValidMappings)
          uncheckedFilter = MappingFilterState.InvalidMappings;
        else if (tag == MappingFilterState.InvalidMappings)
          uncheckedFilter = MappingFilterState.ValidMappings;
        else if (tag == MappingFilterState.AutoMapped)
          uncheckedFilter = MappingFilterState.UserMapped;
        else if (tag == MappingFilterState.UserMapped)
          uncheckedFilter = MappingFilterState.AutoMapped;
        else if (tag == MappingFilterState.FullyMapped)
          uncheckedFilter = MappingFilterState.PartiallyMapped;
        else if (tag == MappingFilterState.PartiallyMapped)
          uncheckedFilter = MappingFilterState.FullyMapped;

        // Leaving None presses every button except the opposite one. For example, clicking
        // Included from None gives All with Excluded flipped off, and BuildFilterString then emits
        // only "[columnCachedInclude] = True".
        if (this.mappingFilter == MappingFilterState.None)
        {
          biFilterAll.Down = false;
          biFilterAutoMapped.Down = (uncheckedFilter != MappingFilterState.AutoMapped);
          biFilterUserMapped.Down = (uncheckedFilter != MappingFilterState.UserMapped);
          biFilterIncluded.Down = (uncheckedFilter != MappingFilterState.Included);
          biFilterExcluded.Down = (uncheckedFilter != MappingFilterState.Excluded);
          biFilterValid.Down = (uncheckedFilter != MappingFilterState.ValidMappings);
          biFilterInvalid.Down = (uncheckedFilter != MappingFilterState.InvalidMappings);
          biFilterFullyMapped.Down = (uncheckedFilter != MappingFilterState.FullyMapped);
          biFilterPartiallyMapped.Down = (uncheckedFilter != MappingFilterState.PartiallyMapped);

          this.mappingFilter = MappingFilterState.All ^ uncheckedFilter;
          UpdateFilter();
        }
        else
        {
          // A flag is toggled unless it is set and its opposite is clear. Clearing it in that
          // state would leave neither side of the pair, so the click is undone with Toggle and the
          // button stays down.
          if ((mappingFilter & tag) != tag || (mappingFilter & uncheckedFilter) == uncheckedFilter)
          {
            mappingFilter ^= tag;
            UpdateFilter();
          }
          else
            ((DBarButtonItem)e.Item).Toggle();
        }
      }
    }

    /// <summary>
    /// A double-click on a name cell raises ObjectMapClick and one on a columns cell raises
    /// MapColumns. With no selected object, nothing happens.
    /// </summary>
    private void gridView_DoubleClick(object sender, EventArgs e)
    {
      CheckColumnGridView view = (CheckColumnGridView)sender;
      DXMouseEventArgs ea = (DXMouseEventArgs)e;
      GridHitInfo info = view.CalcHitInfo(ea.Location);
      if (this.SelectedComparisonObject == null)
        return;

      if (info.InRowCell && info.Column.FieldName == ColumnObjectName)
        OnMapObject();
      else if (info.InRowCell && info.Column.FieldName == ColumnColumns)
        OnMapColumns();
    }

    private void biRefresh_ItemClick(object sender, ItemClickEventArgs e)
    {
      if (Refresh != null)
        Refresh(this, EventArgs.Empty);
    }

    private void biMapTables_ItemClick(object sender, ItemClickEventArgs e)
    {
      if (MapTablesClick != null)
        MapTablesClick(this, EventArgs.Empty);
    }

    private void miMapColumns_ItemClick(object sender, ItemClickEventArgs e)
    {
      OnMapObject();
    }

    private void biUnmapTables_ItemClick(object sender, ItemClickEventArgs e)
    {
      if (UnMapTablesClick != null)
        UnMapTablesClick(this, EventArgs.Empty);
    }

    /// <summary>
    /// Reuses the map-tables handler; that handler ignores its arguments, so empty ones are passed.
    /// </summary>
    private void lbMessage_HyperlinkClick(object sender, HyperlinkClickEventArgs e)
    {
      biMapTables_ItemClick(null, new ItemClickEventArgs(null, null));
    }

    private void biRestore_ItemClick(object sender, ItemClickEventArgs e)
    {
      if (ResetClick != null)
        ResetClick(this, EventArgs.Empty);
    }

    /// <summary>
    /// Marking Escape as an input key lets it reach the grid's ProcessGridKey handling instead of
    /// being taken by the form first.
    /// </summary>
    private void gridControl_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
    {
      if (e.KeyCode == Keys.Escape)
        e.IsInputKey = true;
    }

    private void gridControl_ProcessGridKey(object sender, KeyEventArgs e)
    {
      GridControl grid = sender as GridControl;
      // Escape closes the parent form only when the grid sits directly on this page and no combo
      // box popup is open; an open popup is left to close itself.
      if (grid.Parent is DatabaseComparisonMappingPage && e.KeyCode == Keys.Escape)
      {
        ComboBoxEdit activeEditor = gridView.ActiveEditor as ComboBoxEdit;
        if (activeEditor == null || !activeEditor.IsPopupOpen)
        {
          e.Handled = true;
          ParentForm.Close();
        }
      }
      // Tab on the last cell of the last row moves focus forward, and Shift+Tab on the first cell
      // of the first row moves it back, so keyboard users can leave the grid; elsewhere Tab moves
      // between cells.
      if (e.KeyCode == Keys.Tab)
      {
        CheckColumnGridView activeView = grid.FocusedView as CheckColumnGridView;
        if ((e.Modifiers == Keys.None &&
              activeView.IsLastRow &&
              activeView.FocusedColumn.VisibleIndex == activeView.VisibleColumns.Count - 1)
            || (e.Modifiers == Keys.Shift &&
              activeView.IsFirstRow &&
              activeView.FocusedColumn.VisibleIndex == 0))
        {
          SelectNextControl(grid, e.Modifiers == Keys.None, false, true, true);
          e.Handled = true;
        }
      }
    }

    /// <summary>
    /// Example with 5 rows and 2 selected: both edit items are off because they need exactly one
    /// selected row, the all-but-this items are on because 5 &gt; 2, and unmap is on. With all 5
    /// selected, the all-but-this items turn off.
    /// </summary>
    protected virtual void GridControl_BeforeShowPopupMenu(object sender, Point place)
    {
      miEditObjectsMapping.Enabled = miEdit.Enabled =
        gridView.RowCount > 0 && gridView.SelectedRowsCount == 1;
      miUnMapAllInvalid.Enabled = gridView.RowCount > 0;
      miExcludeAllButThis.Enabled = miUnMapAllButThis.Enabled =
        gridView.SelectedRowsCount >= 1 && (gridView.RowCount > gridView.SelectedRowsCount);
      miUnmap.Enabled = gridView.SelectedRowsCount >= 1;
    }

    private void popupMenu_EditObjectsMappingClick(object sender, ItemClickEventArgs e)
    {
      OnMapObject();
    }

    private void popupMenu_EditColumnMapping(object sender, ItemClickEventArgs e)
    {
      OnMapColumns();
    }

    private void popupMenu_UnMapTables(object sender, ItemClickEventArgs e)
    {
      if (UnMapTablesClick != null)
        UnMapTablesClick(this, EventArgs.Empty);
    }

    private void popupMenu_UnMapAllButThisClick(object sender, ItemClickEventArgs e)
    {
      if (UnMapAllButThisClick != null)
        UnMapAllButThisClick(this, EventArgs.Empty);
    }

    private void popupMenu_UnMapAllInvalidClick(object sender, ItemClickEventArgs e)
    {
      if (UnMapAllInvalidClick != null)
        UnMapAllInvalidClick(this, EventArgs.Empty);
    }

    /// <summary>
    /// The array is sized for every unselected row, and index counts how many entries were actually
    /// filled. For example, with 6 rows and rows 1 and 4 selected, the array holds 4 entries, and
    /// in this class rows 0, 2, 3 and 5 all get unchecked.
    /// </summary>
    private void popupMenu_ExcludeAllButThisClick(object sender, ItemClickEventArgs e)
    {
      int[] selection = gridView.GetSelectedRows();
      int[] allRows = new int[gridView.RowCount - selection.Length];
      int index = 0;
      for (int i = 0; i < gridView.RowCount; i++)
      {
        DataRow row = gridView.GetDataRow(i);
        if (!(Array.IndexOf(selection, i) > -1) && Validity(row, true))
          allRows[index++] = i;
      }
      GridColumn column = gridView.Columns[0];

      // With an active filter string, BeginDataUpdate is used so that the rows are filtered again
      // when the update ends; otherwise a plain BeginUpdate is enough.
      if (gridView.ActiveFilterEnabled && !string.IsNullOrEmpty(gridView.ActiveFilterString))
        gridView.BeginDataUpdate();
      else
        gridView.BeginUpdate();
      try
      {
        for (int i = 0; i < index; i++)
          gridView.SetCellCheckState(column, allRows[i], CheckState.Unchecked);
      }
      finally
      {
        // Runs even if a check update fails, so the check states are refreshed and the update is
        // always ended.
        gridView.UpdateCheckStates(column);

        if (gridView.ActiveFilterEnabled && !string.IsNullOrEmpty(gridView.ActiveFilterString))
          gridView.EndDataUpdate();
        else
          gridView.EndUpdate();
      }

    }

    private void popupMenu_RefreshClick(object sender, ItemClickEventArgs e)
    {
      biRefresh_ItemClick(sender, e);
    }

    /// <summary>
    /// Keeps the cached include copy current while an include or exclude filter is active.
    /// e.RowIndex is used as an index into the table's rows.
    /// </summary>
    private void gridView_CheckChanged(object sender, CheckChangedEventArgs e)
    {
      if ((mappingFilter & MappingFilterState.Included) > 0 || (mappingFilter & MappingFilterState.Excluded) > 0)
      {
        DataRow row = dataTable.Rows[e.RowIndex];
        bool val = (((IComparisonObject)(row[ColumnInclude])).IncludeInComparison);
        if ((bool)row[ColumnCachedInclude] != val)
          row[ColumnCachedInclude] = val;
      }
    }

    /// <summary>
    /// Reports the total and visible row counts back to the filter editor, which shows the count
    /// because ShowCount is set.
    /// </summary>
    private void edFilter_ApplyFilter(object sender, ApplyFilterEventArgs e)
    {
      gridView.ActiveFilterString = CreateFilterString(edFilter.Text);
      UpdateFilteredResult();

      e.TotalCount = dataTable.Rows.Count;
      e.FilteredCount = gridView.RowCount;
    }

    #endregion Handlers

    #region Methods

    /// <summary>
    /// The text filter is wrapped in parentheses so an OR inside it does not bind to the flag
    /// conditions. For example, "A OR B" together with a validity flag gives "(A OR B) AND
    /// [columnValidity] = True". When both parts are empty, the result is an empty string, which
    /// clears the grid filter.
    /// </summary>
    private string CreateFilterString(string strFilter)
    {
      string shellFilter = FilterControlUtils.CreateFilterString(strFilter, gridView);
      string objectCompareFilter = BuildFilterString();

      StringBuilder sb = new StringBuilder();
      if (!string.IsNullOrEmpty(shellFilter))
        sb.Append("(").Append(shellFilter).Append(")");
      if (!string.IsNullOrEmpty(objectCompareFilter))
      {
        if (sb.Length > 0)
          sb.Append(" AND ");
        sb.Append(objectCompareFilter);
      }
      return sb.ToString();
    }

    /// <summary>
    /// Adds a condition only when one side of the pair is missing from mappingFilter, and it
    /// compares the column with whether the true side is set. With AutoMapped set and UserMapped
    /// clear, it appends "[columnAutoMapped] = True". When both sides are set, nothing is added.
    /// </summary>
    protected void AppendBoolFilter(string columnName, MappingFilterState trueCondition, MappingFilterState falseCondition, StringBuilder sb)
    {
      if ((mappingFilter & trueCondition) != trueCondition ||
        (mappingFilter & falseCondition) != falseCondition)
      {
        if (sb.Length > 0)
          sb.Append(" AND ");
        sb.Append("[").Append(columnName).Append("] = ");
        sb.Append((mappingFilter & trueCondition) == trueCondition);
      }
    }

    /// <summary>
    /// None and All give an empty string, so the flag buttons add no conditions in those states.
    /// </summary>
    protected virtual string BuildFilterString()
    {
      StringBuilder sb = new StringBuilder();
      if (mappingFilter != MappingFilterState.All && mappingFilter != MappingFilterState.None)
      {
        AppendBoolFilter(ColumnAutoMapped, MappingFilterState.AutoMapped, MappingFilterState.UserMapped, sb);
        AppendBoolFilter(ColumnValid, MappingFilterState.ValidMappings, MappingFilterState.InvalidMappings, sb);
        AppendBoolFilter(ColumnFullyMapped, MappingFilterState.FullyMapped, MappingFilterState.PartiallyMapped, sb);
        AppendBoolFilter(ColumnCachedInclude, MappingFilterState.Included, MappingFilterState.Excluded, sb);
      }
      return sb.ToString();
    }

    /// <summary>
    /// Hook for the SelectedComparisonObject setter; it does nothing in this class.
    /// </summary>
    protected virtual void SelectObject(IComparisonObject comparisonObject)
    {
    }

    #endregion Methods

    #region Implementations

    /// <summary>
    /// Binding and PopulateColumns create one grid column per table column, in table order, so
    /// index 0 is the include column and index 1 is the object name. Widths are scaled with
    /// WinUtils.Scale.
    /// </summary>
    protected virtual void InitializeGrid()
    {
      gridControl.DataSource = dataTable;
      gridView.PopulateColumns(dataTable);

      gridView.Columns[ColumnInclude].Width = WinUtils.Scale(20);
      gridView.Columns[ColumnObjectName].Width = WinUtils.Scale(110);
      gridView.Columns[ColumnColumns].Width = WinUtils.Scale(60);
      gridView.Columns[ColumnCachedInclude].Visible = false;
      gridView.Columns[ColumnInclude].OptionsColumn.AllowSize = false;
      gridView.Columns[ColumnInclude].OptionsColumn.FixedWidth = true;
      gridView.Columns[ColumnInclude].OptionsFilter.AllowFilter = false;
      gridView.Columns[ColumnInclude].OptionsColumn.ShowCaption = false;
      gridView.Columns[ColumnInclude].ToolTip = CompareSR.ExcludeIncludeAll + GlossaryRes.Objects.ToLower();

      gridView.Columns[ColumnObjectName].SortMode = ColumnSortMode.Default;
      gridView.Columns[ColumnObjectName].SortOrder = DevExpress.Data.ColumnSortOrder.Ascending;
      gridView.Columns[ColumnObjectName].OptionsColumn.AllowEdit = false;
      gridView.Columns[ColumnObjectName].OptionsColumn.AllowFocus = true;
      gridView.Columns[ColumnObjectName].OptionsColumn.ReadOnly = true;
      gridView.Columns[ColumnObjectName].OptionsFilter.AllowFilter = false;
      gridView.Columns[ColumnObjectName].FilterInfo = new ColumnFilterInfo();
      // Subscribes through the column's view, which is gridView itself.
      gridView.Columns[ColumnObjectName].View.DoubleClick += gridView_DoubleClick;

      gridView.Columns[ColumnColumns].OptionsColumn.AllowEdit = true;
      gridView.Columns[ColumnColumns].OptionsColumn.AllowFocus = true;
      gridView.Columns[ColumnColumns].OptionsColumn.ReadOnly = false;

      gridView.Columns[ColumnValid].Visible = false;
      gridView.Columns[ColumnAutoMapped].Visible = false;
      gridView.Columns[ColumnFullyMapped].Visible = false;

      // Turns sorting off for every column from index 2 on, leaving only the include and name
      // columns sortable; the name column starts sorted ascending.
      for (int i = 2; i < gridView.Columns.Count; i++)
        gridView.Columns[i].OptionsColumn.AllowSort = DefaultBoolean.False;

      dataTable.AcceptChanges();
      gridControl.ProcessGridKey += gridControl_ProcessGridKey;
      gridControl.PreviewKeyDown += gridControl_PreviewKeyDown;

      // Only visible columns get the DataColumn captions. The include column keeps its caption
      // hidden through ShowCaption.
      foreach (GridColumn column in gridView.Columns)
        if (column.Visible)
          column.Caption = dataTable.Columns[column.FieldName].Caption;
    }

    protected virtual void InitializePopupMenu()
    {
      // Repeated calls return early, so the menu items and their handlers are created only once.
      if (popupMenu != null)
        return;

      popupMenu = new Devart.Windows.Forms.XtraBars.DPopupMenu(barManager);

      miEditObjectsMapping = new DBarButtonItem(barManager, CompareSR.Menu_EditObjectsMapping, biMapTables.ImageIndex);

      miEdit = new DBarButtonItem(barManager, CompareSR.Menu_EditColumnMapping);
      
      miUnmap = new Devart.Windows.Forms.XtraBars.DBarButtonItem(barManager, Devart.SytaTor.CompareRes.DatabaseComparisonMappingPage_biUnmapTables_Caption, biUnmapTables.ImageIndex);
      miExcludeAllButThis = new DBarButtonItem(barManager, CompareSR.Menu_ExcludeAllButThis);
      miUnMapAllButThis = new DBarButtonItem(barManager, CompareSR.Menu_UnMapAllButThis);
      miUnMapAllInvalid = new DBarButtonItem(barManager, CompareSR.Menu_UnMapAllInvalid);
      miRefresh = new DBarButtonItem(barManager, biRefresh.Hint, biRefresh.ImageIndex);

      miEdit.ItemClick += popupMenu_EditColumnMapping;
      miEditObjectsMapping.ItemClick += popupMenu_EditObjectsMappingClick;
      miUnmap.ItemClick += popupMenu_UnMapTables;
      miExcludeAllButThis.ItemClick += popupMenu_ExcludeAllButThisClick;
      miUnMapAllButThis.ItemClick += popupMenu_UnMapAllButThisClick;
      miUnMapAllInvalid.ItemClick += popupMenu_UnMapAllInvalidClick;
      miRefresh.ItemClick += popupMenu_RefreshClick;
      
      // Attaching the menu makes the grid raise BeforeShowPopupMenu, which sets which items are
      // enabled.
      gridControl.PopupMenu = popupMenu;
    }

    /// <summary>
    /// DataTable filter expressions can test column values but not properties of the stored object,
    /// so IncludeInComparison is copied into ColumnCachedInclude before an include or exclude
    /// filter runs. A row is written only when its value differs, so unchanged rows get no change
    /// notification.
    /// </summary>
    protected virtual void UpdateIncludedForFilter()
    {
      if ((mappingFilter & MappingFilterState.Included) > 0 || (mappingFilter & MappingFilterState.Excluded) > 0)
      {
        foreach (DataRow row in dataTable.Rows)
        {
          bool val = (((IComparisonObject)(row[ColumnInclude])).IncludeInComparison);
          if ((bool)row[ColumnCachedInclude] != val)
            row[ColumnCachedInclude] = val;
        }
      }
    }

    protected void OnMapColumns()
    {
      // The delegate is copied to a local before the null check, and the copy is invoked.
      EventHandler eventHandler = this.MapColumns;
      if (eventHandler == null)
        return;
      eventHandler(this, EventArgs.Empty);
    }

    protected void PerformComparisonKeyChangedEvent(object sender, EventArgs e)
    {
      if (ComparisonKeyChanged != null)
        ComparisonKeyChanged(sender, e);
    }

    protected void PerformComparisonKeyChangingEvent(object sender, ChangingEventArgs e)
    {
      if (ComparisonKeyChanging != null)
        ComparisonKeyChanging(sender, e);
    }

    protected override void OnSizeChanged(EventArgs e)
    {
      // Centers the loading label with integer division: a 561 by 411 page and a 531 by 49 label
      // put it at 15, 181.
      if (lbLoading != null)
        lbLoading.Location = new Point((this.Width - lbLoading.Width) / 2, (this.Height - lbLoading.Height) / 2);
      base.OnSizeChanged(e);
      RefreshGrid();
    }

    protected void OnMapObject()
    {
      if (ObjectMapClick != null)
        ObjectMapClick(this, EventArgs.Empty);
    }
    #endregion Implementations
  }

  #endregion class DatabaseComparisonMappingPage
}
