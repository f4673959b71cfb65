/*
 * Shows the results of a data comparison as six tabbed grids: all records, source-only, different,
 * target-only, identical and conflicting records. The conflict page puts two read-only grids side
 * by side in a splitter. SetComparisonObject clears every grid, refreshes tab captions and counts,
 * then builds a data source only for the selected tab. When SelfUpdatable is set, switching tabs
 * reloads the new page the same way. Initialize must be called before SetComparisonObject,
 * ChangeDirection or the check-column property, because it resolves the per-grid controllers and
 * the container the data sources need. Search and large-object (LOB) requests are passed to
 * whichever grid SelectedDetailsGrid picks for the current tab.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Devart.Common;
using Devart.ComponentModel;
using Devart.SytaTor;
using Devart.SytaTor.DataEditor.XtraGrid;
using Devart.SytaTor.Interfaces;
using Devart.Shell;
using Devart.Shell.Common;
using Devart.Shell.Controls;
using Devart.Shell.Core.Interfaces.Services.Command;
using Devart.Shell.UI.Accessibility;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTab;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using Devart.SytaTor.Compare;
using Devart.SytaTor.Compare.UI;
using Devart.SytaTor.Compare.UI.DataComparison;
using Devart.SytaTor.DbObjects;
using Devart.Data.VirtualDataSource;

namespace Devart.SytaTor.Compare.UI.DataComparison
{
  /// <summary>
  /// Command handling is passed to commandHelper. Text search and LOB access are passed to the grid
  /// of the current tab. Seven controllers (five compare and two conflict) raise events that become
  /// this control's LobDataChanged and ResultGridCheckChanged events.
  /// </summary>
  public class DataComparisonResultsControl : DevExpress.XtraEditors.XtraUserControl, IDataComparisonResultsControl, ICommandTarget, IShortcutContextProvider, IDiffLobDataProvider, ILobDataProvider, ITextSearchProvider, ISearchable
  {
    /// <summary>
    /// Field name of the include-in-script column. GridViewLockKeyColumns never fixes this column,
    /// and the CanIncludeInScriptChanged handler looks it up by this name to show or hide it.
    /// </summary>
    private const string IncludeInScriptFieldName = "{5A187EF9-D2FB-4B56-863A-C23A24D086AA}";
    /// <summary>
    /// Caption that marks a difference-group column. The Tag of such a column holds a GridColumn
    /// array whose first two entries UpdateColumnsVisibleOrdering places right after it.
    /// </summary>
    private const string DifferenceGroupColumnCaption = "90bdf650-6bb8-425d-9e61-b5f89825b137";

    private DataComparisonObject selectedComparisonObject;
    private bool hideUnmodifiedColumns;
    private bool hideEmptyColumns;
    private bool allowSearch;
    /// <summary>
    /// Together with searchTargetCount, drives the round-robin over tab pages in NextTarget. The
    /// walk stops once the index comes back to this value.
    /// </summary>
    private int startSearchTarget;
    /// <summary>
    /// Index of the tab page NextTarget last moved to. It wraps to 0 at ItemCount.
    /// </summary>
    private int searchTargetCount;
    private IContainer components;
    private DevExpress.XtraEditors.SplitContainerControl splitterConflict;
    private CounterTabControl tabControl;
    private XtraTabPage tpDifferent;
    private XtraTabPage tpAll;
    private XtraTabPage tpTarget;
    private XtraTabPage tpSource;
    private XtraTabPage tpEqual;
    private XtraTabPage tpConflict;
    private Devart.Windows.Forms.XtraEditors.DLabelControl lbSourceConflict;
    private Devart.Windows.Forms.XtraEditors.DLabelControl lbTargetConflict;
    private Devart.Windows.Forms.DTableLayoutPanel pnConflictTop;
    private DevExpress.XtraEditors.PanelControl pnConflict;
    private BaseCompareGridControl sourceConflictGrid;
    private BaseCompareGridView sourceConflictView;
    private ConflictCompareController sourceConflictController;
    private BaseCompareGridControl targetConflictGrid;
    private BaseCompareGridView targetConflictView;
    private ConflictCompareController targetConflictController;
    private CompareGridControl allGrid;
    private CompareGridView allView;
    private CompareController allController;
    private CompareGridControl sourceGrid;
    private CompareGridView sourceView;
    private CompareController sourceController;
    private CompareGridControl targetGrid;
    private CompareGridView targetView;
    private CompareController targetController;
    private CompareGridControl equalGrid;
    private CompareGridView equalView;
    private CompareController equalController;
    private CompareGridControl differentGrid;
    private CompareGridView differentView;
    private CompareController differentController;
    private Devart.Shell.UI.XtraBars.BitmapBarManager barManager;
    private BorderControl borderConflictLeft;
    private BorderControl borderConflictRight;
    /// <summary>
    /// Filled once in the constructor. SetupGrids and ClearResultGrids walk it, so a grid left out
    /// of it is neither configured nor cleared.
    /// </summary>
    private readonly List<DataEditorGridControl> grids = new List<DataEditorGridControl>();
    /// <summary>
    /// Emptied each time the column customization form opens on the different-records view.
    /// </summary>
    private readonly List<GridColumn> excludedColumns = new List<GridColumn>();
    /// <summary>
    /// Null is treated as source-to-target wherever captions and conflict labels read it, through
    /// "?? true".
    /// </summary>
    private bool? sourceToTargetDirection = true;
    private bool keyColumnsLocked = true;
    private ImagesProvider compareImageRepository;
    /// <summary>
    /// Default tab headers. SetTabPageCaptions replaces any of them with a non-empty string, and
    /// UpdateTabPageCaptions copies them onto the pages.
    /// </summary>
    private string pageHeaderAll = Devart.SytaTor.CompareSR.AllRecords;
    private string pageHeaderDifferent = Devart.SytaTor.CompareSR.DifferentRecords;
    private string pageHeaderSource = Devart.SytaTor.CompareSR.OnlySource;
    private string pageHeaderTarget = Devart.SytaTor.CompareSR.OnlyTarget;
    private string pageHeaderEqual = Devart.SytaTor.CompareSR.IdenticalRecords;
    private string pageHeaderConflict = Devart.SytaTor.CompareSR.ConflictRecords;
    private CommandTargetHelper commandHelper = new CommandTargetHelper();

    /// <summary>
    /// The order matters. InitializeComponent must create the grids and views before they are
    /// listed, configured or given images. The controllers are not created here; they wait for
    /// Initialize.
    /// </summary>
    public DataComparisonResultsControl()
    {
      InitializeComponent();
      InitializeStrings();

      differentView.Images = ServiceManager.Images.ImageList;
      allView.Images = ServiceManager.Images.ImageList;
      // Set through the property so the flag reaches all five non-conflict views at once.
      AllowSearch = true;

      // SetupGrids and ClearResultGrids depend on this list, so it must be filled before
      // SetupGrids runs.
      grids.Add(sourceGrid);
      grids.Add(targetGrid);
      grids.Add(equalGrid);
      grids.Add(differentGrid);
      grids.Add(allGrid);
      grids.Add(sourceConflictGrid);
      grids.Add(targetConflictGrid);

      SetupGrids();
      SetupGridsHeaderHeight();

      // The source label puts its icon left of the text and the target label puts it right.
      // UpdateConflictLabes later swaps the icons by object type.
      lbSourceConflict.Appearance.ImageList = ServiceManager.Images.ImageList;
      lbSourceConflict.Appearance.ImageAlign = ContentAlignment.MiddleLeft;
      lbSourceConflict.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
      lbSourceConflict.Appearance.ImageIndex = ServiceManager.Images.GetImageIndex(1800);

      lbTargetConflict.Appearance.ImageList = ServiceManager.Images.ImageList;
      lbTargetConflict.Appearance.ImageAlign = ContentAlignment.MiddleRight;
      lbTargetConflict.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.RightCenter;
      lbTargetConflict.Appearance.ImageIndex = ServiceManager.Images.GetImageIndex(1822);

      tabControl.AttachCustomAccessibility(null);
      SetTabsImages();

      // Kept for the control's lifetime and removed in Dispose. Each style change reloads the tab
      // images.
      ServiceManager.GetService<IVisualStyleService>().StyleChanged += VisualStyleChanged;

      // Restores the persisted choice. The HideEmptyColumns setter writes the value back to the
      // same option group.
      hideEmptyColumns = ServiceManager.Options.GetValue<bool>("DataComparisonCommon", "HideEmptyColumns");
    }

    /// <summary>
    /// When true, every tab switch calls SetComparisonObject again, so the newly shown page loads
    /// its own data.
    /// </summary>
    [Browsable(true)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public bool SelfUpdatable { get; set; }

    /// <summary>
    /// The getter reads only allController. The setter updates the five compare controllers and
    /// leaves the two conflict controllers as they are.
    /// </summary>
    public bool GridsHaveCheckColumn
    {
      get { return allController.IsUpdateColumnVisible; }
      set
      {
        allController.IsUpdateColumnVisible = value;
        differentController.IsUpdateColumnVisible = value;
        sourceController.IsUpdateColumnVisible = value;
        targetController.IsUpdateColumnVisible = value;
        equalController.IsUpdateColumnVisible = value;
      }
    }

    public bool AllowSearch
    {
      get { return allowSearch; }
      set
      {
        // The chained assignment updates the backing field and the five non-conflict views. The
        // conflict views keep their own setting.
        allView.AllowSearch = equalView.AllowSearch = differentView.AllowSearch = sourceView.AllowSearch = targetView.AllowSearch = allowSearch = value;
      }
    }

    /// <summary>
    /// Column visibility can be changed on every tab except Conflict.
    /// </summary>
    public bool AllowChangeVisibleColumns
    {
      get { return AllowChangeKeyColumnsLocked; }
    }

    public bool AllowChangeKeyColumnsLocked
    {
      get { return SelectedTabPage != DataComparisonResultTab.Conflict; }
    }

    public bool AllowHideEmptyColumns
    {
      // Empty-column hiding applies only to the source-only and target-only pages, which matches
      // the two cases ShowHideEmptyColumns accepts.
      get { return SelectedTabPage == DataComparisonResultTab.Source || SelectedTabPage == DataComparisonResultTab.Target; }
    }

    public bool AllowChangeHideUnmodifiedColumns
    {
      get { return AllowShowDifferenceNavigator; }
    }

    public bool AllowShowDifferenceNavigator
    {
      // RowCount is read only after the tab test passes. The navigator is offered on the All and
      // Different pages only when their grid has at least one row.
      get { return (SelectedTabPage == DataComparisonResultTab.Different || SelectedTabPage == DataComparisonResultTab.All) && SelectedDetailsGrid.MainView.RowCount > 0; }
    }

    public DataComparisonObject SelectedComparisonObject
    {
      get { return selectedComparisonObject; }
      // Moves the CanIncludeInScriptChanged subscription to the new object so only the current
      // object updates the grid. Assigning the same object unsubscribes and then resubscribes,
      // which still leaves one handler.
      private set
      {
        if (selectedComparisonObject != null)
          selectedComparisonObject.CanIncludeInScriptChanged -= SelectedComparisonObject_CanIncludeInScriptChanged;

        selectedComparisonObject = value;

        if (selectedComparisonObject != null)
          selectedComparisonObject.CanIncludeInScriptChanged += SelectedComparisonObject_CanIncludeInScriptChanged;
      }
    }

    public bool KeyColumnsLocked
    {
      get { return keyColumnsLocked; }
      // The value is stored for every tab, but only the visible grid or grids are relocked now.
      // Other tabs are updated when the property is set again while they are shown.
      set
      {
        keyColumnsLocked = value;

        if (SelectedTabPage == DataComparisonResultTab.Conflict)
        {
          GridViewLockKeyColumns(sourceConflictView, keyColumnsLocked);
          GridViewLockKeyColumns(targetConflictView, keyColumnsLocked);
          return;
        }

        GridViewLockKeyColumns((ColumnView)SelectedDetailsGrid.MainView, keyColumnsLocked);
      }
    }

    public bool HideEmptyColumns
    {
      get { return hideEmptyColumns; }
      set
      {
        // Ignored unless the Source or Target tab is selected and the value really changes. For
        // example, setting true on the Equal tab leaves both the field and the stored option
        // unchanged.
        if (AllowHideEmptyColumns && hideEmptyColumns != value)
        {
          hideEmptyColumns = value;
          ServiceManager.Options.StartEditGroup("DataComparisonCommon").SetValue("HideEmptyColumns", hideEmptyColumns);
          ServiceManager.Options.FinishEditGroup("DataComparisonCommon", true);

          ShowHideEmptyColumns(hideEmptyColumns);
        }
      }
    }

    public bool HideUnmodifiedColumns
    {
      get { return hideUnmodifiedColumns; }
      // On any tab other than All or Different the whole assignment is dropped, so the field keeps
      // its old value. On those two tabs the view is refreshed only if the controller already
      // holds data.
      set
      {
        CompareController controller;

        switch (SelectedTabPage)
        {
          case DataComparisonResultTab.All:
            controller = allController;
            break;
          case DataComparisonResultTab.Different:
            controller = differentController;
            break;
          default:
            return;
        }

        hideUnmodifiedColumns = value;

        if (controller.HasData)
          controller.UpdateViewForHideUnmodifiedColumn();
      }
    }

    /// <summary>
    /// Both LOB properties are recomputed by OnLobDataChanged from the current tab's grid.
    /// DiffLobData is non-null only on the All and Different tabs.
    /// </summary>
    public ILobData DiffLobData { get; private set; }

    public ILobData CurrentLobData { get; private set; }

    /// <summary>
    /// Picks the grid that receives search, LOB and column commands. On the Conflict tab it picks
    /// the target grid only while that grid has focus, and otherwise the source grid.
    /// </summary>
    private DataEditorGridControl SelectedDetailsGrid
    {
      get
      {
        switch (SelectedTabPage)
        {
          case DataComparisonResultTab.All:
            return allGrid;
          case DataComparisonResultTab.Different:
            return differentGrid;
          case DataComparisonResultTab.Source:
            return sourceGrid;
          case DataComparisonResultTab.Target:
            return targetGrid;
          case DataComparisonResultTab.Equal:
            return equalGrid;
          case DataComparisonResultTab.Conflict:
            return targetConflictGrid.IsFocused ? targetConflictGrid : sourceConflictGrid;
          default:
            throw new NotSupportedException(string.Format("Selected page = {0}", SelectedTabPage));
        }
      }
    }

    private DataComparisonResultTab SelectedTabPage
    {
      // Any page not matched, including tpAll or no page at all, is reported as All.
      get
      {
        var page = tabControl.SelectedTabPage;

        if (page == tpSource)
          return DataComparisonResultTab.Source;
        if (page == tpTarget)
          return DataComparisonResultTab.Target;
        if (page == tpEqual)
          return DataComparisonResultTab.Equal;
        if (page == tpConflict)
          return DataComparisonResultTab.Conflict;
        return page == tpDifferent ? DataComparisonResultTab.Different : DataComparisonResultTab.All;
      }
      set
      {
        switch (value)
        {
          case DataComparisonResultTab.All:
            tabControl.SelectedTabPage = tpAll;
            break;
          case DataComparisonResultTab.Different:
            tabControl.SelectedTabPage = tpDifferent;
            break;
          case DataComparisonResultTab.Source:
            tabControl.SelectedTabPage = tpSource;
            break;
          case DataComparisonResultTab.Target:
            tabControl.SelectedTabPage = tpTarget;
            break;
          case DataComparisonResultTab.Equal:
            tabControl.SelectedTabPage = tpEqual;
            break;
          case DataComparisonResultTab.Conflict:
            tabControl.SelectedTabPage = tpConflict;
            break;
          default:
            throw new NotSupportedException(string.Format("SelectedTabPage {0}", value));
        }
      }
    }

    private IIocContainer Container { get; set; }

    #region IDataComparisonResultsControl
    /// <summary>
    /// Stores the container for the data sources SetComparisonObject builds, then creates and wires
    /// the seven grid controllers.
    /// </summary>
    public void Initialize(IIocContainer container)
    {
      Container = container;
      InitializeGridControllers(container);
    }

    public void SetComparisonObject(IComparisonObject selectedComparisonObject, DataComparisonResultTab? tabToSelect)
    {
      // The cast throws InvalidCastException for any other IComparisonObject type. The setter also
      // moves the CanIncludeInScriptChanged subscription.
      SelectedComparisonObject = (DataComparisonObject)selectedComparisonObject;

      // The tab is switched before the grids are cleared, so the switch below loads data for the
      // page that ends up selected.
      if (tabToSelect.HasValue)
        SelectedTabPage = tabToSelect.Value;

      // Every grid is emptied, not just the selected one. Pages left unselected stay empty until
      // they are loaded again.
      ClearResultGrids();
      // Forced so tab widths are measured again even if captions and counts are unchanged. With a
      // null object all counts show 0.
      UpdateTabPageCaptions(true);

      if (selectedComparisonObject == null)
        return;

      // Only IOException from building a data source is caught and passed to the shared exception
      // handler. Any other exception reaches the caller, and in that case neither LobDataChanged
      // nor ComparisonObjectChanged is raised.
      try
      {
        switch (SelectedTabPage)
        {
          // Both conflict views are locked during the update and unlocked in finally, even if
          // creating a data source throws. The source-side grid is given
          // ComparisonState.TargetConflicted and the target-side grid is given
          // ComparisonState.SourceConflicted.
          case DataComparisonResultTab.Conflict:
            var gridViewS = (GridView)sourceConflictGrid.MainView;
            var gridViewT = (GridView)targetConflictGrid.MainView;

            gridViewS.BeginUpdate();
            gridViewT.BeginUpdate();
            try
            {
              UpdateConflictLabes();
              sourceConflictGrid.DataSource = new CachedDataSource(Container.Resolve<IDataSerializer>(), SelectedComparisonObject, ComparisonState.TargetConflicted);
              targetConflictGrid.DataSource = new CachedDataSource(Container.Resolve<IDataSerializer>(), SelectedComparisonObject, ComparisonState.SourceConflicted);
            }
            finally
            {
              gridViewS.EndUpdate();
              gridViewT.EndUpdate();
            }
            break;
          case DataComparisonResultTab.Different:
            // BeginDataUpdate is paired with EndDataUpdate in finally, so the view is never left
            // locked if the data source constructor throws.
            differentView.BeginDataUpdate();
            try
            {
              differentGrid.DataSource = new DifferentDataSource(Container, SelectedComparisonObject);
            }
            finally
            {
              differentView.EndDataUpdate();
            }
            break;
          case DataComparisonResultTab.All:
            allView.BeginDataUpdate();
            try
            {
              allGrid.DataSource = new AllRecordsDataSource(Container, SelectedComparisonObject);
            }
            finally
            {
              allView.EndDataUpdate();
            }
            break;
          case DataComparisonResultTab.Source:
            sourceView.BeginDataUpdate();
            try
            {
              sourceGrid.DataSource = new InSourceDataSource(Container, SelectedComparisonObject);
            }
            finally
            {
              sourceView.EndDataUpdate();
            }
            break;
          case DataComparisonResultTab.Target:
            targetView.BeginDataUpdate();
            try
            {
              targetGrid.DataSource = new InTargetDataSource(Container, SelectedComparisonObject);
            }
            finally
            {
              targetView.EndDataUpdate();
            }
            break;
          case DataComparisonResultTab.Equal:
            equalView.BeginDataUpdate();
            try
            {
              equalGrid.DataSource = new EqualDataSource(Container, SelectedComparisonObject);
            }
            finally
            {
              equalView.EndDataUpdate();
            }
            break;
        }

        // Recomputes the LOB values from the freshly loaded grid and notifies LobDataChanged
        // listeners when they differ from the previous values.
        OnLobDataChanged();

        ComparisonObjectChanged?.Invoke(this, EventArgs.Empty);
      }
      catch (IOException ex)
      {
        ServiceManager.HandleException(this, ex);
      }
    }

    /// <summary>
    /// A null direction is stored as is, but captions and conflict labels treat it as
    /// source-to-target. The equal and conflict controllers are not told about the new direction.
    /// </summary>
    public void ChangeDirection(bool? sourceToTarget)
    {
      sourceToTargetDirection = sourceToTarget;
      UpdateTabPageCaptions();
      UpdateConflictLabes();
      allController.ChangeDirection(sourceToTarget);
      differentController.ChangeDirection(sourceToTarget);
      sourceController.ChangeDirection(sourceToTarget);
      targetController.ChangeDirection(sourceToTarget);
    }

    /// <summary>
    /// Hides every editing button of the embedded navigator and fixes row height and tab-key
    /// behaviour. The cast throws if a grid's main view is not a CustomGridView.
    /// </summary>
    private void SetupGrids()
    {
      foreach (var dataGrid in grids)
      {
        dataGrid.Dock = DockStyle.Fill;
        dataGrid.UseEmbeddedNavigator = true;
        dataGrid.EmbeddedNavigator.Buttons.Append.Visible = false;
        dataGrid.EmbeddedNavigator.Buttons.EndEdit.Visible = false;
        dataGrid.EmbeddedNavigator.Buttons.Remove.Visible = false;
        dataGrid.EmbeddedNavigator.Buttons.Edit.Visible = false;
        dataGrid.EmbeddedNavigator.Buttons.CancelEdit.Visible = false;

        var gridView = (CustomGridView)dataGrid.MainView;
        gridView.RowHeight = 20;
        gridView.OptionsNavigation.UseTabKey = false;
        gridView.OptionsCustomization.AllowColumnMoving = false;
        gridView.Helper.BarManager = barManager;
      }
    }

    /// <summary>
    /// Each exclude flag is stored inverted as DrawExcludedCaption, and a null flag leaves that
    /// controller unchanged. For example, excludeSource = true sets
    /// sourceController.DrawExcludedCaption to false. Only the conflict page's visibility is
    /// changed here.
    /// </summary>
    public void UpdateTabsVisibility(bool showConflict, bool? excludeSource = null, bool? excludeDifferent = null, bool? excludeTarget = null, bool? excludeEqual = null)
    {
      tpConflict.PageVisible = showConflict;
      if (excludeSource.HasValue)
        sourceController.DrawExcludedCaption = !excludeSource.Value;
      if (excludeDifferent.HasValue)
        differentController.DrawExcludedCaption = !excludeDifferent.Value;
      if (excludeTarget.HasValue)
        targetController.DrawExcludedCaption = !excludeTarget.Value;
      if (excludeEqual.HasValue)
        equalController.DrawExcludedCaption = !excludeEqual.Value;
    }

    /// <summary>
    /// Not used on the Conflict tab. Otherwise check states are rebuilt from the first column, and
    /// a grid with no columns is skipped.
    /// </summary>
    public void UpdateCheckStates()
    {
      if (SelectedTabPage == DataComparisonResultTab.Conflict)
        return;

      var gridView = (CheckColumnGridView)SelectedDetailsGrid.MainView;
      if (gridView.Columns.Count > 0)
      {
        gridView.UpdateCheckStates(gridView.Columns[0]);
        gridView.LayoutChanged();
      }
    }

    public void ChangeVisibleColumns()
    {
      // Opens the grid's column customization form. It does nothing on the Conflict tab.
      if (SelectedTabPage != DataComparisonResultTab.Conflict)
        ((GridView)SelectedDetailsGrid.MainView).ColumnsCustomization();
    }

    /// <summary>
    /// Null or empty arguments keep the current header. The captions are always redrawn afterwards,
    /// without forcing a width update.
    /// </summary>
    public void SetTabPageCaptions(string all = null, string source = null, string different = null, string target = null, string equal = null, string conflict = null)
    {
      if (!string.IsNullOrEmpty(all))
        pageHeaderAll = all;
      if (!string.IsNullOrEmpty(source))
        pageHeaderSource = source;
      if (!string.IsNullOrEmpty(different))
        pageHeaderDifferent = different;
      if (!string.IsNullOrEmpty(target))
        pageHeaderTarget = target;
      if (!string.IsNullOrEmpty(equal))
        pageHeaderEqual = equal;
      if (!string.IsNullOrEmpty(conflict))
        pageHeaderConflict = conflict;
      UpdateTabPageCaptions();
    }

    /// <summary>
    /// Works only on the All and Different tabs and is silently ignored elsewhere. inRow picks
    /// navigation along the current row; otherwise navigation moves down the current column.
    /// </summary>
    public void NavigateDifference(bool inRow, bool next)
    {
      CompareController controller;
      switch (SelectedTabPage)
      {
        case DataComparisonResultTab.All:
          controller = allController;
          break;
        case DataComparisonResultTab.Different:
          controller = differentController;
          break;
        default:
          return;
      }
      if (inRow)
        controller.ShowDifferenceInRow(next);
      else
        controller.ShowDifferenceInColumn(next);
    }

    #endregion

    #region Private members
    /// <summary>
    /// Guarded so it does nothing until the tab pages exist. Each page gets its header and record
    /// count, and widths are measured again only when something visible changed or the caller
    /// forces it.
    /// </summary>
    private void UpdateTabPageCaptions(bool forceUpdate = false)
    {
      if (tpDifferent == null)
        return;

      var comparisonObject = SelectedComparisonObject;
      var hasNoData = (comparisonObject == null);

      var oldCaptions = new List<string>();
      var newCaptions = new List<string>();
      foreach (XtraTabPage page in tabControl.TabPages)
        oldCaptions.Add(tabControl.GetPageText(page));

      var anyTitleChanged = false;

      if (tpDifferent.Text != pageHeaderDifferent)
      {
        tpDifferent.Text = pageHeaderDifferent;
        anyTitleChanged = true;
      }
      tabControl.SetPageCount(tpDifferent, hasNoData ? 0 : comparisonObject.ComparisonResult.DifferentRecordCount);

      if (tpAll.Text != pageHeaderAll)
      {
        tpAll.Text = pageHeaderAll;
        anyTitleChanged = true;
      }
      tabControl.SetPageCount(tpAll, hasNoData ? 0 : hasNoData ? 0 : comparisonObject.ComparisonResult.GetTotalRecords());

      // When the direction is false, the source-only page shows the target header and the
      // target-only page shows the source header. The counts still come from SourceRecordCount and
      // TargetRecordCount respectively.
      var title = sourceToTargetDirection ?? true ? pageHeaderSource : pageHeaderTarget;
      if (tpSource.Text != title)
      {
        tpSource.Text = title;
        anyTitleChanged = true;
      }
      tabControl.SetPageCount(tpSource, hasNoData ? 0 : comparisonObject.ComparisonResult.SourceRecordCount);

      title = sourceToTargetDirection ?? true ? pageHeaderTarget : pageHeaderSource;
      if (tpTarget.Text != title)
      {
        tpTarget.Text = title;
        anyTitleChanged = true;
      }
      tabControl.SetPageCount(tpTarget, hasNoData ? 0 : comparisonObject.ComparisonResult.TargetRecordCount);

      if (tpEqual.Text != pageHeaderEqual)
      {
        tpEqual.Text = pageHeaderEqual;
        anyTitleChanged = true;
      }
      tabControl.SetPageCount(tpEqual, hasNoData ? 0 : comparisonObject.ComparisonResult.EqualRecordCount);

      if (tpConflict.Text != pageHeaderConflict)
      {
        tpConflict.Text = pageHeaderConflict;
        anyTitleChanged = true;
      }
      // The conflict page shows both sides' counts as text. For example, 3 conflicted source rows
      // and 5 conflicted target rows display as "3 | 5".
      var cnt = string.Format("{0} | {1}",
                        hasNoData ? 0 : comparisonObject.ComparisonResult.ConflictedSourceRecordCount,
                        hasNoData ? 0 : comparisonObject.ComparisonResult.ConflictedTargetRecordCount);
      tabControl.SetPageCount(tpConflict, cnt);

      foreach (XtraTabPage page in tabControl.TabPages)
        newCaptions.Add(tabControl.GetPageText(page));

      // Texts read before and after the update are compared, so a count-only change also triggers
      // a width update.
      if (forceUpdate || anyTitleChanged || !newCaptions.SequenceEqual(oldCaptions))
      {
        // Widths are first reset to 0 so the view info measures each header at its natural size.
        for (int i = 0; i < tabControl.TabPages.Count; i++)
          tabControl.TabPages[i].TabPageWidth = 0;

        var viewInfo = tabControl.GetViewInfo();

        // Each width becomes the measured header width plus its left image size. For example, 80
        // px of text and a 24 px image give 104. If GetViewInfo returns null the loop does not
        // run, because the lifted comparison is false.
        for (int i = 0; i < viewInfo?.Count; i++)
          tabControl.TabPages[i].TabPageWidth = viewInfo[i].Bounds.Width + tabControl.GetPageLeftImageSize(tabControl.TabPages[i]);
      }
    }

    /// <summary>
    /// With no comparison object the labels are left as they are. When the direction is false, the
    /// source label shows the target object's type icon and the target label shows the source's. A
    /// null direction behaves like true.
    /// </summary>
    private void UpdateConflictLabes()
    {
      if (SelectedComparisonObject == null)
        return;

      if (sourceToTargetDirection ?? true)
      {
        lbSourceConflict.Appearance.ImageIndex = ServiceManager.Images.GetImageIndex(SytaTorUtils.GetImageByType(SelectedComparisonObject.Source.ObjectType));
        lbTargetConflict.Appearance.ImageIndex = ServiceManager.Images.GetImageIndex(SytaTorUtils.GetImageByType(SelectedComparisonObject.Target.ObjectType));
        lbSourceConflict.Text = CompareRes.DataComparisonResultsControl_lbSourceConflict_Text;
        lbTargetConflict.Text = CompareRes.DataComparisonResultsControl_lbTargetConflict_Text;
      }
      else
      {
        lbSourceConflict.Appearance.ImageIndex = ServiceManager.Images.GetImageIndex(SytaTorUtils.GetImageByType(SelectedComparisonObject.Target.ObjectType));
        lbTargetConflict.Appearance.ImageIndex = ServiceManager.Images.GetImageIndex(SytaTorUtils.GetImageByType(SelectedComparisonObject.Source.ObjectType));
        lbSourceConflict.Text = CompareRes.DataComparisonResultsControl_lbSourceConflict_Text;
        lbTargetConflict.Text = CompareRes.DataComparisonResultsControl_lbTargetConflict_Text;
      }
    }

    /// <summary>
    /// Each compare controller is resolved for its own comparison state and bound to its grid and
    /// view. All seven controllers report LOB changes and check changes to the same two handlers.
    /// </summary>
    private void InitializeGridControllers(IIocContainer container)
    {
      differentController = container.Resolve<CompareController>(container, ComparisonState.Different, this, differentGrid, differentView);
      allController = container.Resolve<CompareController>(container, ComparisonState.Both, this, allGrid, allView);
      sourceController = container.Resolve<CompareController>(container, ComparisonState.SourceDifferent, this, sourceGrid, sourceView);
      targetController = container.Resolve<CompareController>(container, ComparisonState.TargetDifferent, this, targetGrid, targetView);
      equalController = container.Resolve<CompareController>(container, ComparisonState.Equal, this, equalGrid, equalView, true);
      sourceConflictController = container.Resolve<ConflictCompareController>(container, this, sourceConflictGrid, sourceConflictView);
      targetConflictController = container.Resolve<ConflictCompareController>(container, this, targetConflictGrid, targetConflictView);

      differentController.LobDataChanged += OnLobDataChanged;
      differentController.GridCheckChanged += GridController_GridCheckChanged;
      allController.LobDataChanged += OnLobDataChanged;
      allController.GridCheckChanged += GridController_GridCheckChanged;
      sourceController.LobDataChanged += OnLobDataChanged;
      sourceController.GridCheckChanged += GridController_GridCheckChanged;
      targetController.LobDataChanged += OnLobDataChanged;
      targetController.GridCheckChanged += GridController_GridCheckChanged;
      equalController.LobDataChanged += OnLobDataChanged;
      equalController.GridCheckChanged += GridController_GridCheckChanged;
      sourceConflictController.LobDataChanged += OnLobDataChanged;
      sourceConflictController.GridCheckChanged += GridController_GridCheckChanged;
      targetConflictController.LobDataChanged += OnLobDataChanged;
      targetConflictController.GridCheckChanged += GridController_GridCheckChanged;
    }

    private void SetupGridsHeaderHeight()
    {
      // All seven views get the same 21-pixel column header height.
      sourceView.ColumnPanelRowHeight = targetView.ColumnPanelRowHeight =
        allView.ColumnPanelRowHeight = differentView.ColumnPanelRowHeight = equalView.ColumnPanelRowHeight = sourceConflictView.ColumnPanelRowHeight = targetConflictView.ColumnPanelRowHeight = 21;
    }

    /// <summary>
    /// Returns early when no one listens, so DiffLobData and CurrentLobData are only refreshed
    /// while LobDataChanged has subscribers. The event fires only when either reference differs
    /// from its previous value, even when forceUpdate is true.
    /// </summary>
    private void OnLobDataChanged(bool forceUpdate)
    {
      if (LobDataChanged == null)
        return;

      var oldDiffLobData = DiffLobData;
      var oldCurrentLobData = CurrentLobData;

      // Both values are cleared first so tabs without diff support report a null DiffLobData.
      DiffLobData = CurrentLobData = null;

      switch (SelectedTabPage)
      {
        case DataComparisonResultTab.All:
          DiffLobData = allGrid.DiffLobData;
          CurrentLobData = allGrid.CurrentLobValue;
          break;
        case DataComparisonResultTab.Different:
          DiffLobData = differentGrid.DiffLobData;
          CurrentLobData = differentGrid.CurrentLobValue;
          break;
        default:
          // On the Source, Target, Equal and Conflict tabs only the current cell's LOB value is
          // offered, taken from the grid SelectedDetailsGrid picks.
          CurrentLobData = SelectedDetailsGrid.CurrentLobValue;
          break;
      }

      if (DiffLobData != oldDiffLobData || CurrentLobData != oldCurrentLobData)
        LobDataChanged(this, new LobDataChangedEventArgs(forceUpdate));
    }

    private void OnLobDataChanged()
    {
      OnLobDataChanged(false);
    }

    /// <summary>
    /// Grids without a data source are skipped. For the others, check columns, paging offset and
    /// columns are reset under BeginUpdate/EndUpdate. The data source is detached from the grid
    /// before TryDispose runs on it, so the grid no longer points at it when it is disposed.
    /// </summary>
    private void ClearResultGrids()
    {
      Tracer.WriteInfoLine(base.Parent?.Name + " (DataComparisonResultsControl): Clear result grids.");

      foreach (var dataGrid in grids)
      {
        if (dataGrid.DataSource != null)
        {
          var view = dataGrid.MainView as CheckColumnGridView;
          view.BeginUpdate();
          try
          {
            view.ClearCheckColumns();
            view.ClearGroupCheckColumns();
            dataGrid.CurrentPageOffset = 0;
            view.Columns.Clear();
            object source = dataGrid.DataSource;
            dataGrid.DataSource = null;
            source.TryDispose();
          }
          finally
          {
            view.EndUpdate();
          }
        }
      }
    }

    /// <summary>
    /// Applies only to grids bound to a VirtualDataSource. Its FixedColumnsCount leading columns
    /// are pinned left or unpinned and then moved to visible positions 0..n-1. For example, with 6
    /// columns and 2 fixed, columns 0 and 1 are pinned and shown first. When there are no more
    /// columns than fixed ones, nothing changes.
    /// </summary>
    private void GridViewLockKeyColumns(ColumnView view, bool setLocked)
    {
      Argument.VerifyNotNull(view, nameof(view));

      var vds = view.DataSource as VirtualDataSource;
      if (vds == null)
        return;

      var columnsCount = view.Columns.Count;
      var keyColumnsCount = vds.FixedColumnsCount;

      view.BeginUpdate();
      try
      {
        if (columnsCount > keyColumnsCount)
        {
          for (var i = 0; i < keyColumnsCount; i++)
          {
            // The include-in-script column keeps its own fixed style whichever way locking goes.
            if (view.Columns[i].FieldName != IncludeInScriptFieldName)
              view.Columns[i].Fixed = setLocked ? FixedStyle.Left : FixedStyle.None;
          }

          for (var i = 0; i < keyColumnsCount; i++)
          {
            view.Columns[i].VisibleIndex = i;
          }
        }
      }
      finally
      {
        view.EndUpdate();
      }
    }

    /// <summary>
    /// Puts each visible difference-group column and its two member columns in consecutive visible
    /// slots, starting after the key columns plus one. For example, with 2 key columns the first
    /// group takes slot 3 and its members 4 and 5, and the next group starts at 6.
    /// </summary>
    private void UpdateColumnsVisibleOrdering(GridView gridView)
    {
      if (SelectedComparisonObject == null)
        return;

      var keyColumnsCount = SelectedComparisonObject.KeyColumns.Count + 1;

      gridView.BeginUpdate();
      try
      {
        for (var i = 0; i < gridView.Columns.Count; i++)
        {
          var column = gridView.Columns[i];
          if (column.Caption == DifferenceGroupColumnCaption && column.Visible)
          {
            var columns = (GridColumn[])column.Tag;
            column.VisibleIndex = keyColumnsCount++;
            columns[0].VisibleIndex = keyColumnsCount++;
            columns[1].VisibleIndex = keyColumnsCount++;
          }
        }
      }
      finally
      {
        gridView.EndUpdate();
      }
    }

    /// <summary>
    /// Precondition: the Source or Target tab is selected, or it throws NotSupportedException. The
    /// HideEmptyColumns setter ensures this through AllowHideEmptyColumns.
    /// </summary>
    private void ShowHideEmptyColumns(bool hideColumns)
    {
      if (SelectedComparisonObject == null)
        return;

      CompareController controller;
      switch (SelectedTabPage)
      {
        case DataComparisonResultTab.Source:
          controller = sourceController;
          break;
        case DataComparisonResultTab.Target:
          controller = targetController;
          break;
        default:
          throw new NotSupportedException();
      }

      controller.HideEmptyColumns(hideColumns);
    }

    /// <summary>
    /// Only four pages get images here. The All and Conflict pages keep whatever images they
    /// already have.
    /// </summary>
    private void SetTabsImages()
    {
      tpDifferent.Image = compareImageRepository.GetImage(1838);
      tpSource.Image = compareImageRepository.GetImage(1840);
      tpTarget.Image = compareImageRepository.GetImage(1841);
      tpEqual.Image = compareImageRepository.GetImage(1839);
    }

    private void splitterConflict_DoubleClick(object sender, EventArgs e)
    {
      // Centers the splitter inside the space left beside the splitter bar. For example, a width
      // of 605 with a 5-pixel splitter gives position 300.
      splitterConflict.SplitterPosition = (int)((splitterConflict.Width - splitterConflict.SplitterBounds.Width) / 2f);
    }

    private void tpConflict_VisibleChanged(object sender, EventArgs e)
    {
      // Marks that the conflict page's visibility has changed at least once. From then on,
      // resizing no longer recenters the splitter.
      tpConflict.Tag = true;
    }

    private void tpConflict_SizeChanged(object sender, EventArgs e)
    {
      // Until the first visibility change, every resize of the conflict page recenters the
      // splitter.
      if (tpConflict.Tag == null)
        splitterConflict_DoubleClick(null, EventArgs.Empty);
    }

    private void tabControl_SelectionChanged(object sender, TabPageChangedEventArgs e)
    {
      // Reloads the data for the newly selected page before listeners learn of the switch.
      if (SelfUpdatable)
        SetComparisonObject(SelectedComparisonObject, null);

      SelectedTabChanged?.Invoke(this, SelectedTabPage);
    }

    private void SelectedComparisonObject_CanIncludeInScriptChanged(object sender, EventArgs e)
    {
      // Only these three tabs toggle the include-in-script column. A grid with no columns yet is
      // skipped, because looking up the name would find nothing.
      if (SelectedTabPage == DataComparisonResultTab.Different || SelectedTabPage == DataComparisonResultTab.Source || SelectedTabPage == DataComparisonResultTab.Target)
      {
        var view = (ColumnView)SelectedDetailsGrid.MainView;
        if (view.Columns.Count > 0)
          view.Columns[IncludeInScriptFieldName].Visible = ((DataComparisonObject)sender).CanIncludeInScript;
      }
    }

    private void DifferentView_ShowCustomizationForm(object sender, EventArgs e)
    {
      // Clears excludedColumns and regroups the difference columns before the customization form
      // opens.
      excludedColumns.Clear();
      UpdateColumnsVisibleOrdering(differentView);
    }

    private void VisualStyleChanged(object sender, EventArgs e)
    {
      SetTabsImages();
    }

    private void GridController_GridCheckChanged(object sender, EventArgs e)
    {
      // Any controller's check change is reported with the current tab, not with the grid that
      // raised it.
      ResultGridCheckChanged?.Invoke(this, SelectedTabPage);
    }

    private void OnLobDataChanged(object sender, EventArgs e)
    {
      OnLobDataChanged();
    }
    #endregion

    #region IDataModelControl

    public event EventHandler<LobDataChangedEventArgs> LobDataChanged;

    public event EventHandler<EventArgs> Dismissed;

    /// <summary>
    /// Counts every tab page, including the conflict page while it is hidden.
    /// </summary>
    public int ItemCount
    {
      get { return tabControl.TabPages.Count; }
    }

    /// <summary>
    /// Moves forward through the pages with wrap-around and skips pages whose first child is not a
    /// grid. It returns null once the walk gets back to startSearchTarget.
    /// </summary>
    public ITextSearchProvider NextTarget
    {
      get
      {
        do
        {
          searchTargetCount++;
          if (searchTargetCount >= ItemCount)
            searchTargetCount = 0;
          if (searchTargetCount == startSearchTarget)
            return null;
        }
        while (!(tabControl.TabPages[searchTargetCount].Controls[0] is DataEditorGridControl));

        // Each page's first child control is taken as its grid. On the conflict page that child is
        // the splitter, so that page is skipped.
        return tabControl.TabPages[searchTargetCount].Controls[0] as DataEditorGridControl;
      }
    }
    public ITextSearchProvider SearchTarget
    {
      // Returns null when no page is selected or when the page's first child is not a search
      // provider.
      get { return tabControl.SelectedTabPage?.Controls[0] as ITextSearchProvider; }
    }

    #endregion

    #region ICommandTarget

    public string ShortcutContext {
          get { return "Global"; }
    }
    /// <summary>
    /// Handlers are kept in commandHelper, and UpdateCommand and InvokeCommand look them up there.
    /// </summary>
    public void RegisterCommandHandlers(string commandName, string commandGroup, CommandHandler invoke, CommandHandler update)
    {
      commandHelper.RegisterCommandHandlers(commandName, commandGroup, invoke, update);
    }

    public CommandStatus UpdateCommand(ICommand command, object instance)
    {
      return commandHelper.UpdateCommand(command, instance);
    }

    public CommandStatus InvokeCommand(ICommand command, object instance)
    {
      return commandHelper.InvokeCommand(command, instance);
    }

    #endregion

    #region ITextSearchProvider

    public FindReplaceOperations SupportedOperations
    {
      get
      {
        // Only these two operations are advertised to the search framework.
        return FindReplaceOperations.FindAll | FindReplaceOperations.MarkAll;
      }
    }

    public string Moniker
    {
      get
      {
        var grid = SelectedDetailsGrid;
        // Combines the grid's moniker, the comparison object's name and the tab name, for example
        // "<grid moniker>//Orders//Different". It reads the object's name, so a comparison object
        // must be set.
        return string.Format("{0}//{1}//{2}", grid.Moniker, this.selectedComparisonObject.Name, SelectedTabPage);
      }
    }

    /// <summary>
    /// This and the members below pass straight to the current tab's grid. On the Conflict tab that
    /// is whichever conflict grid SelectedDetailsGrid chooses at the time of the call.
    /// </summary>
    public string DocumentView
    {
      get
      {
        var grid = SelectedDetailsGrid;
        return grid.DocumentView;
      }
    }

    public Guid EditorFactoryId
    {
      get
      {
        var grid = SelectedDetailsGrid;
        return grid.EditorFactoryId;
      }
    }

    public string CurrentText
    {
      get
      {
        var grid = SelectedDetailsGrid;
        return grid.CurrentText;
      }
    }

    public ITargetSelection TargetSelection
    {
      get
      {
        var grid = SelectedDetailsGrid;
        return grid.TargetSelection;
      }
    }

    public bool Find(IFindReplaceParameters parameters)
    {
      var grid = SelectedDetailsGrid;
      return grid.Find(parameters);
    }

    public bool FindNext()
    {
      var grid = SelectedDetailsGrid;
      return grid.FindNext();
    }

    public bool FindAll(IFindReplaceParameters parameters, ISearchResultSet results)
    {
      var grid = SelectedDetailsGrid;
      return grid.FindAll(parameters, results);
    }

    public void HighlightMatch(TextSpan matchSpan)
    {
      var grid = SelectedDetailsGrid;
      grid.HighlightMatch(matchSpan);
    }

    /// <summary>
    /// Marking and replacing are not provided by this control and throw NotSupportedException.
    /// </summary>
    public int MarkAll(IFindReplaceParameters parameters, bool clearPrevious)
    {
      throw new NotSupportedException();
    }

    public bool ReplaceCurrent(IFindReplaceParameters parameters)
    {
      throw new NotSupportedException();
    }

    public int ReplaceAll(IFindReplaceParameters parameters, ISearchResultSet results)
    {
      throw new NotSupportedException();
    }

    public void GoToResult(ISearchResult searchResult)
    {
      var grid = SelectedDetailsGrid;
      grid.GoToResult(searchResult);
    }

    public void TrackResults(IList<ISearchResult> results)
    {
      var grid = SelectedDetailsGrid;
      grid.TrackResults(results);
    }

    public bool IsEmpty
    {
      get
      {
        var grid = SelectedDetailsGrid;
        return grid.IsEmpty;
      }
    }

    public Rectangle ContentRect
    {
      get
      {
        var grid = SelectedDetailsGrid;
        return grid.ContentRect;
      }
    }

    public Rectangle ScreenRect
    {
      get
      {
        var grid = SelectedDetailsGrid;
        return grid.ScreenRect;
      }
    }
    #endregion

    /// <summary>
    /// Raised after every tab switch, following the reload that SelfUpdatable may trigger.
    /// </summary>
    public event EventHandler<DataComparisonResultTab> SelectedTabChanged;

    public event EventHandler<DataComparisonResultTab> ResultGridCheckChanged;

    /// <summary>
    /// Raised only after a non-null comparison object has been loaded without an IOException.
    /// </summary>
    public event EventHandler ComparisonObjectChanged;

    protected override void Dispose(bool disposing)
    {
      // Grids are cleared first, which disposes their data sources. A forced LOB update then lets
      // listeners see the emptied state before Dismissed fires. Event handlers are removed before
      // the controllers and images are disposed.
      if (disposing)
      {
        this.ClearResultGrids();
        this.OnLobDataChanged(true);
        Dismissed?.Invoke(this, EventArgs.Empty);

        tabControl.SelectedPageChanged -= tabControl_SelectionChanged;
        ServiceManager.GetService<IVisualStyleService>().StyleChanged -= VisualStyleChanged;
        compareImageRepository.Dispose();

        differentController.Dispose();
        allController.Dispose();
        sourceController.Dispose();
        targetController.Dispose();
        equalController.Dispose();
        sourceConflictController.Dispose();
        targetConflictController.Dispose();
        components?.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the controls. Tabs are in the order All, Source, Different, Target, Equal, Conflict,
    /// and the Conflict page starts hidden. The views and the conflict page are added to
    /// components, so components.Dispose in Dispose disposes them too.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.splitterConflict = new DevExpress.XtraEditors.SplitContainerControl();
      this.pnConflictTop = new Devart.Windows.Forms.DTableLayoutPanel();
      this.pnConflictTop.InitColumnStyles(3,
        (1, new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F))
        );
      this.pnConflict = new DevExpress.XtraEditors.PanelControl();
      this.lbSourceConflict = new Devart.Windows.Forms.XtraEditors.DLabelControl();
      this.lbTargetConflict = new Devart.Windows.Forms.XtraEditors.DLabelControl();
      this.barManager = new Devart.Shell.UI.XtraBars.BitmapBarManager(this.components);
      this.tabControl = new CounterTabControl();
      this.tpDifferent = new DevExpress.XtraTab.XtraTabPage();
      this.tpAll = new DevExpress.XtraTab.XtraTabPage();
      this.tpSource = new DevExpress.XtraTab.XtraTabPage();
      this.tpTarget = new DevExpress.XtraTab.XtraTabPage();
      this.tpEqual = new DevExpress.XtraTab.XtraTabPage();
      this.tpConflict = new DevExpress.XtraTab.XtraTabPage();
      this.differentGrid = new CompareGridControl();
      this.allGrid = new CompareGridControl();
      this.equalGrid = new CompareGridControl();
      this.sourceGrid = new CompareGridControl();
      this.targetGrid = new CompareGridControl();

      this.sourceConflictGrid = new BaseCompareGridControl();
      this.targetConflictGrid = new BaseCompareGridControl();

      this.sourceView = new CompareGridView(ComparisonState.SourceDifferent);
      this.targetView = new CompareGridView(ComparisonState.TargetDifferent);
      this.equalView = new CompareGridView(ComparisonState.Equal);
      this.differentView = new CompareGridView(ComparisonState.Different);
      this.allView = new CompareGridView(ComparisonState.Both);

      this.sourceConflictView = new BaseCompareGridView();
      this.targetConflictView = new BaseCompareGridView();

      this.borderConflictLeft = new BorderControl();
      this.borderConflictLeft.Name = "borderConflictLeft";
      this.borderConflictLeft.Dock = System.Windows.Forms.DockStyle.Right;
      this.borderConflictLeft.Width = 1;
      this.borderConflictRight = new BorderControl();
      this.borderConflictRight.Name = "borderConflictRight";
      this.borderConflictRight.Dock = System.Windows.Forms.DockStyle.Left;
      this.borderConflictRight.Width = 1;

      this.compareImageRepository = new ImagesProvider(new Size(24, 16));
      ((System.ComponentModel.ISupportInitialize)(this.differentGrid)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.allGrid)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.equalGrid)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.sourceGrid)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.targetGrid)).BeginInit();

      ((System.ComponentModel.ISupportInitialize)(this.sourceConflictGrid)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.targetConflictGrid)).BeginInit();

      ((System.ComponentModel.ISupportInitialize)(this.differentView)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.allView)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.equalView)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.sourceView)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.targetView)).BeginInit();

      ((System.ComponentModel.ISupportInitialize)(this.sourceConflictView)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.targetConflictView)).BeginInit();

      this.SuspendLayout();

      this.components.Add(this.tpConflict);
      this.components.Add(this.sourceView);
      this.components.Add(this.targetView);
      this.components.Add(this.equalView);
      this.components.Add(this.sourceConflictView);
      this.components.Add(this.targetConflictView);
      this.components.Add(this.differentView);
      this.components.Add(this.allView);
      // 
      // pnConflictTop
      // 
      this.pnConflictTop.Dock = System.Windows.Forms.DockStyle.Top;
      this.pnConflictTop.Name = "pnConflictTop";
      this.pnConflictTop.Controls.Add(this.lbSourceConflict, 0, 0);
      this.pnConflictTop.Controls.Add(this.lbTargetConflict, 2, 0);
      // 
      // pnConflict
      // 
      this.pnConflict.Location = new Point(0,0);
      this.pnConflict.Dock = System.Windows.Forms.DockStyle.Fill;
      this.pnConflict.BorderStyle = BorderStyles.NoBorder;
      this.pnConflict.Name = "pnConflict";
      // 
      // splitterConflict
      // 
      this.splitterConflict.Dock = System.Windows.Forms.DockStyle.Fill;
      this.splitterConflict.Name = "spliterConflict";
      this.splitterConflict.Size = new System.Drawing.Size(300, 100);

      this.splitterConflict.Horizontal = true;
      this.splitterConflict.SplitterPosition = 150;
      this.splitterConflict.Panel1.MinSize = 100;
      this.splitterConflict.Panel2.MinSize = 100;

      this.splitterConflict.Panel1.Controls.Add(this.borderConflictLeft);                                   
      this.splitterConflict.Panel1.Controls.Add(this.sourceConflictGrid);
      this.splitterConflict.Panel2.Controls.Add(this.borderConflictRight);
      this.splitterConflict.Panel2.Controls.Add(this.targetConflictGrid);

      this.splitterConflict.DoubleClick += new System.EventHandler(this.splitterConflict_DoubleClick);
      //
      // lbSourceConflict
      //
      this.lbSourceConflict.Text = "In Source";
      //
      // lbTargetConflict
      //
      this.lbTargetConflict.Text = "In Target";
      // 
      // barManager
      // 
      this.barManager.AllowCustomization = false;
      this.barManager.AllowQuickCustomization = false;
      this.barManager.AllowShowToolbarsPopup = false;
      this.barManager.Form = this;
      // 
      // sourceGrid
      // 
      this.sourceGrid.MainView = this.sourceView;
      this.sourceGrid.Name = "sourceGrid";
      // 
      // sourceView
      // 
      this.sourceView.OptionsCustomization.AllowSort = true;
      this.sourceView.OptionsCustomization.AllowFilter = false;
      // 
      // targetGrid
      // 
      this.targetGrid.MainView = this.targetView;
      this.targetGrid.Name = "targetGrid";
      // 
      // targetView
      // 
      this.targetView.OptionsCustomization.AllowSort = true;
      this.targetView.OptionsCustomization.AllowFilter = false;
      // 
      // equalGrid
      // 
      this.equalGrid.MainView = this.equalView;
      this.equalGrid.Name = "equalGrid";
      // 
      // equalView
      // 
      this.equalView.OptionsCustomization.AllowSort = true;
      this.equalView.OptionsCustomization.AllowFilter = false;
      // 
      // differentGrid
      // 
      this.differentGrid.MainView = this.differentView;
      this.differentGrid.Name = "differentGrid";
      // 
      // differentView
      // 
      this.differentView.OptionsCustomization.AllowSort = true;
      this.differentView.OptionsCustomization.AllowFilter = false;
      this.differentView.ShowCustomizationForm += new System.EventHandler(this.DifferentView_ShowCustomizationForm);

      // 
      // allGrid
      // 
      this.allGrid.MainView = this.allView;
      this.allGrid.Name = "allGrid";
      // 
      // allView
      // 
      this.allView.OptionsCustomization.AllowSort = true;
      this.allView.OptionsCustomization.AllowFilter = false;

      // 
      // sourceConflictGrid
      // 
      this.sourceConflictGrid.MainView = this.sourceConflictView;
      this.sourceConflictGrid.Dock = System.Windows.Forms.DockStyle.Fill;
      // 
      // sourceConflictView
      // 
      this.sourceConflictView.OptionsCustomization.AllowSort = false;
      this.sourceConflictView.OptionsCustomization.AllowFilter = false;
      this.sourceConflictView.OptionsBehavior.Editable = false;

      // 
      // targetConflictGrid
      // 
      this.targetConflictGrid.MainView = this.targetConflictView;
      this.targetConflictGrid.Dock = System.Windows.Forms.DockStyle.Fill;
      // 
      // targetConflictView
      // 
      this.targetConflictView.OptionsCustomization.AllowSort = false;
      this.targetConflictView.OptionsCustomization.AllowFilter = false;
      this.targetConflictView.OptionsBehavior.Editable = false;
      // 
      // tabControl
      // 
      this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tabControl.Images = this.compareImageRepository.ImageList;
      this.tabControl.Name = "tabControl";
      this.tabControl.PaintStyleName = "CustomViewInfoRegistrator";
      this.tabControl.SelectedTabPageIndex = 0;
      this.tabControl.ShowTabHeader = DevExpress.Utils.DefaultBoolean.True;
      this.tabControl.ShowToolTips = DevExpress.Utils.DefaultBoolean.True;
      this.tabControl.TabIndex = 2;
      this.tabControl.TabPages.Add(this.tpAll);
      this.tabControl.TabPages.Add(this.tpSource);
      this.tabControl.TabPages.Add(this.tpDifferent);
      this.tabControl.TabPages.Add(this.tpTarget);
      this.tabControl.TabPages.Add(this.tpEqual);
      this.tabControl.TabPages.Add(this.tpConflict);
      this.tabControl.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(this.tabControl_SelectionChanged);
      // 
      // tpAll
      // 
      this.tpAll.Controls.Add(this.allGrid);
      this.tpAll.Name = "tpAll";
      this.tpAll.TabIndex = 0;
      // 
      // tpSource
      // 
      this.tpSource.Controls.Add(this.sourceGrid);
      this.tpSource.Name = "tpSource";
      this.tpSource.TabIndex = 1;
      // 
      // tpDifferent
      // 
      this.tpDifferent.Controls.Add(this.differentGrid);
      this.tpDifferent.Name = "tpDifferent";
      this.tpDifferent.TabIndex = 2;
      // 
      // tpTarget
      // 
      this.tpTarget.Controls.Add(this.targetGrid);
      this.tpTarget.Name = "tpTarget";
      this.tpTarget.TabIndex = 3;
      // 
      // tpEqual
      // 
      this.tpEqual.Controls.Add(this.equalGrid);
      this.tpEqual.Name = "tpEqual";
      this.tpEqual.TabIndex = 4;
      // 
      // tpConflict
      // 
      this.tpConflict.Controls.Add(this.splitterConflict);
      this.tpConflict.Controls.Add(this.pnConflictTop);
      this.tpConflict.Controls.Add(this.pnConflict);
      this.tpConflict.Name = "tpConflict";
      this.tpConflict.Visible = false;
      this.tpConflict.PageVisible = false;
      this.tpConflict.TabIndex = 5;
      this.tpConflict.SizeChanged += new System.EventHandler(this.tpConflict_SizeChanged);
      this.tpConflict.VisibleChanged += new System.EventHandler(this.tpConflict_VisibleChanged);

      // 
      // DataComparisonResultsControl
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.tabControl);
      ((System.ComponentModel.ISupportInitialize)(this.differentGrid)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.allGrid)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.equalGrid)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.sourceGrid)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.targetGrid)).EndInit();

      ((System.ComponentModel.ISupportInitialize)(this.sourceConflictGrid)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.targetConflictGrid)).EndInit();

      ((System.ComponentModel.ISupportInitialize)(this.differentView)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.allView)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.equalView)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.sourceView)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.targetView)).EndInit();

      ((System.ComponentModel.ISupportInitialize)(this.sourceConflictView)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.targetConflictView)).EndInit();

      this.ResumeLayout(false);
    }

    /// <summary>
    /// Replaces the designer label texts with resource strings. UpdateConflictLabes sets the same
    /// resource strings again whenever the direction or the comparison object changes.
    /// </summary>
    private void InitializeStrings()
    {
      lbSourceConflict.Text = CompareRes.DataComparisonResultsControl_lbSourceConflict_Text;
      lbTargetConflict.Text = CompareRes.DataComparisonResultsControl_lbTargetConflict_Text;
    }
  }
}
