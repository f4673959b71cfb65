/*
 * Shows three checkable lists in one scrollable panel: conflicts, remote changes to get, and local
 * changes to commit. Each list sits under a header with an include-all check box, and a compare
 * view sits below them in a split container. The grids bind directly to the model's three lists,
 * and each list's ListChanged event decides section visibility, column widths, grid height and the
 * header counts. A reload must be bracketed by BeginReload and EndReload, which save and restore
 * selection and filters around the data update. Buttons, menu items and commands go to
 * ActivityViewModel, while the nested KeyboardNavigator and CheckGridViewHelper add Up/Down
 * movement across sections and Space toggling.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using Devart.ComponentModel;
using Devart.SytaTor;
using Devart.SytaTor.VersionControl;
using Devart.Shell;
using Devart.Shell.Common.Utils;
using Devart.Shell.Controls;
using Devart.Windows.Forms.XtraBars;
using Devart.Shell.UI.XtraBars;
using Devart.Shell.Core.Interfaces.Services.Command;
using Devart.Windows.Forms.XtraEditors;

namespace SourceControlOperations
{
  /// <summary>
  /// Serves as the view for ActivityViewModel, which it builds from itself in the constructor. It
  /// exposes the comment text, the operation-button state, the reload bracket and style updates
  /// through IRefreshableView. It also routes commands either to the model or to the compare view.
  /// </summary>
  internal class ActivityView : ScalableControl, IRefreshableView, ICommandTarget, IShortcutContextProvider
  {
    #region Fields

    /// <summary>
    /// The Win32 message sent when a context menu is requested. WndProc intercepts it only for
    /// keyboard requests on a focused section header.
    /// </summary>
    private const int WM_CONTEXTMENU = 0x007B;

    private readonly SourceControlActions.ActivityViewModel model;
    private readonly SourceControlDocumentController context;

    /// <summary>
    /// Grip colour painted in the comment box corner. It stays the default Color until
    /// OnDefaultStyleChanged runs, so before then the grip is drawn fully transparent.
    /// </summary>
    private Color resizeGripColor;
    /// <summary>
    /// Width in pixels of the corner zone that starts a comment resize, and the side of the painted
    /// grip square.
    /// </summary>
    private int gripSize = 8;
    /// <summary>
    /// Written by SaveSelection and read by RestoreSelection. It holds a grid and a row handle, or
    /// Empty when no grid had a selection.
    /// </summary>
    private SelectionPosition savedSelection;

    /// <summary>
    /// One helper per grid, created in the constructor after the check columns are registered.
    /// BeginReload and EndReload use them to suspend and resume data updates.
    /// </summary>
    private CheckGridViewHelper commitViewHelper;
    private CheckGridViewHelper getLatestViewHelper;
    private CheckGridViewHelper conflictViewHelper;

    #endregion

    #region Designer variables

    private System.ComponentModel.IContainer components;
    private DevExpress.XtraEditors.SplitContainerControl splitContainer;
    private Devart.Shell.Controls.BorderControl borderBottom;
    private DevExpress.XtraEditors.XtraScrollableControl scrollableControl;
    private System.Windows.Forms.TableLayoutPanel tlpContent;
    private System.Windows.Forms.TableLayoutPanel tlpConflict;
    private CustomGridControl gridConflict;
    private CheckColumnGridView gridViewConflict;
    private DevExpress.XtraGrid.Columns.GridColumn colConflictCheck;
    private RepositoryItemCheckEdit repositoryConflictCheck;
    private DevExpress.XtraGrid.Columns.GridColumn colConflictType;
    private RepositoryItemImageComboBox repositoryConflictType;
    private DevExpress.XtraGrid.Columns.GridColumn colConflictName;
    private System.Windows.Forms.TableLayoutPanel tlpConflictHeader;
    private Panel pnConflictHeaderColorBox;
    private TransparentButton btnCollapseConflict;
    private System.Windows.Forms.TableLayoutPanel tlpGetLatest;
    private CustomGridControl gridGetLatest;
    private DPopupMenu popupMenuConflict;
    private DBarButtonItem barButtonItemHistory;
    private DBarButtonItem barButtonItemRefresh;
    private DBarButtonItem barButtonItemSettings;
    private DBarButtonItem barButtonItemCollapseAll;
    private DBarButtonItem barButtonItemExpandAll;
    private BitmapBarManager barManager;
    private BarDockControl barDockControlTop;
    private BarDockControl barDockControlBottom;
    private BarDockControl barDockControlLeft;
    private BarDockControl barDockControlRight;
    private DevExpress.XtraGrid.Columns.GridColumn colGetLatestCheck;
    private RepositoryItemCheckEdit repositoryGetLatestCheck;
    private DevExpress.XtraGrid.Columns.GridColumn colGetLatestType;
    private RepositoryItemImageComboBox repositoryGetLatestType;
    private DevExpress.XtraGrid.Columns.GridColumn colGetLatestName;
    private DevExpress.XtraGrid.Columns.GridColumn colGetLatestChangeType;
    private RepositoryItemImageComboBox repositoryGetLatestChangeType;
    private System.Windows.Forms.TableLayoutPanel tlpGetLatestHeader;
    private Panel pnGetLatestHeaderColorBox;
    private TransparentButton btnCollapseGetLatest;
    private SimpleButton btnGetLatest;
    private System.Windows.Forms.TableLayoutPanel tlpCommit;
    private CustomGridControl gridCommit;
    private CheckColumnGridView gridViewCommit;
    private DevExpress.XtraGrid.Columns.GridColumn colCommitType;
    private RepositoryItemImageComboBox repositoryCommitType;
    private DevExpress.XtraGrid.Columns.GridColumn colCommitName;
    private DevExpress.XtraGrid.Columns.GridColumn colCommitCheck;
    private RepositoryItemCheckEdit repositoryCommitCheckEdit;
    private DevExpress.XtraGrid.Columns.GridColumn colCommitChangeType;
    private RepositoryItemImageComboBox repositoryCommitChangeType;
    private System.Windows.Forms.TableLayoutPanel tlpCommitHeader;
    private Panel pnCommitHeaderColorBox;
    private TransparentButton btnCollapseCommit;
    private DevExpress.XtraEditors.DropDownButton btnCommit;
    private MemoEdit edComment;
    private CompareHostControl compareHost;
    private InputKeyCheckEdit chkIncludeAllGetLatest;
    private InputKeyCheckEdit chkIncludeAllCommit;
    private DevExpress.XtraGrid.Columns.GridColumn colCommitOwner;
    private DevExpress.XtraGrid.Columns.GridColumn colGetLatestOwner;
    private DevExpress.XtraGrid.Columns.GridColumn colConflictChangeType;
    private RepositoryItemImageComboBox repositoryConflictChangeType;
    private DevExpress.XtraGrid.Columns.GridColumn colConflictOwner;
    private DPopupMenu popupMenuGetLatest;
    private DPopupMenu popupMenuCommit;
    private System.Windows.Forms.TableLayoutPanel tlpMessage;
    private LabelControl lbNoObjects;
    private LabelControl lbSendErrors;
    private InputKeyCheckEdit chkIncludeAllConflict;
    private DPopupMenu popupMenuGridHeader;
    private CheckColumnGridView gridViewGetLatest;
    private SimpleButton btnTakeMine;
    private SimpleButton btnTakeTheirs;
    private SimpleButton btnMerge;
    private DevExpress.XtraEditors.DropDownButton btnUndo;
    private AssociateTaskButton btnAssociateTask;

    #endregion

    #region .ctor

    public ActivityView(SourceControlDocumentController context)
    {
      // The model is created before InitializeComponent, so at this moment it is handed a view
      // whose controls are all still null.
      model = new SourceControlActions.ActivityViewModel(this, context);
      this.context = context;

      // Creates every control and wires all designer event handlers, including the
      // CheckStateChanged and CellValueChanged handlers that later code detaches and reattaches.
      InitializeComponent();

      ApplyResources();
      // The size is computed after ApplyResources because the localized text changes the best
      // width.
      btnAssociateTask.Size = btnAssociateTask.CalcBestSize();

      // The work-item button is shown and bound only for DBVC repositories.
      bool isDbVC = context.Document.Link.RepositoryInfo.VersionControl == VersionControlType.DBVC;
      btnAssociateTask.Visible = isDbVC;
      if (isDbVC)
      {
        btnAssociateTask.Bind(context.Document);
      }

      // The prompt text appears while the comment is empty, because
      // NullValuePromptShowForEmptyValue is set on the editor.
      edComment.Properties.NullValuePrompt = SourceControlSR.EnterCommentString;
      // Focus changes no longer scroll the panel on their own. KeyboardNavigator does its own
      // scrolling so that the focused header or row comes into view.
      scrollableControl.AlwaysScrollActiveControlIntoView = false;

      // The comment box and the history menu item are shown only when the repository's
      // version-control type supports them.
      edComment.Visible = VersionControlUtils.IsCommentSupported(context.Document.Link.RepositoryInfo.VersionControl);
      barButtonItemHistory.Visibility = VersionControlUtils.IsHistorySupported(context.Document.Link.RepositoryInfo.VersionControl) ? BarItemVisibility.Always : BarItemVisibility.Never;

      // Each collapse button carries the grid it hides in Tag, and OnCollapseButtonClick reads it
      // from there. Only the grid is hidden, so the header with its buttons stays visible.
      btnCollapseConflict.Tag = gridConflict;
      btnCollapseCommit.Tag = gridCommit;
      btnCollapseGetLatest.Tag = gridGetLatest;

      // Images and change-type items are set only when the image service exists. Without it the
      // buttons and change-type editors have no icons.
      if (ServiceManager.Images != null)
      {
        // The six buttons share one image list, so every image index set below refers to that
        // list.
        btnGetLatest.ImageList = btnCommit.ImageList = btnTakeTheirs.ImageList = btnMerge.ImageList = btnUndo.ImageList = btnTakeMine.ImageList = ServiceManager.Images.ImageList;
        
        btnGetLatest.ImageIndex = ServiceManager.Images.GetImageIndex(2704);
        btnCommit.ImageIndex = ServiceManager.Images.GetImageIndex(2703);
        btnUndo.ImageIndex = ServiceManager.Images.GetImageIndex(9);
        btnTakeMine.ImageIndex = ServiceManager.Images.GetImageIndex(2711);
        btnTakeTheirs.ImageIndex = ServiceManager.Images.GetImageIndex(2712);
        btnMerge.ImageIndex = ServiceManager.Images.GetImageIndex(2707);

        repositoryCommitChangeType.SmallImages = ServiceManager.Images.ImageList;
        // Each item uses the localized text as its value too, so a cell shows the icon only when
        // the row's ChangeType value equals that same string.
        repositoryCommitChangeType.Items.AddRange(new[]
        {
          new ImageComboBoxItem(SourceControlSR.ChangeTypeAddDisplayText, SourceControlSR.ChangeTypeAddDisplayText, ServiceManager.Images.GetImageIndex(2708, SkinColors.Highlight)),
          new ImageComboBoxItem(SourceControlSR.ChangeTypeRemoveDisplayText, SourceControlSR.ChangeTypeRemoveDisplayText, ServiceManager.Images.GetImageIndex(2709, SkinColors.Highlight)),
          new ImageComboBoxItem(SourceControlSR.ChangeTypeModifyDisplayText, SourceControlSR.ChangeTypeModifyDisplayText, ServiceManager.Images.GetImageIndex(2710, SkinColors.Highlight)),
        });

        // The get-latest editor gets the same three add, remove and modify items as the commit
        // editor.
        repositoryGetLatestChangeType.SmallImages = ServiceManager.Images.ImageList;
        repositoryGetLatestChangeType.Items.AddRange(new[]
        {
          new ImageComboBoxItem(SourceControlSR.ChangeTypeAddDisplayText, SourceControlSR.ChangeTypeAddDisplayText, ServiceManager.Images.GetImageIndex(2708, SkinColors.Highlight)),
          new ImageComboBoxItem(SourceControlSR.ChangeTypeRemoveDisplayText, SourceControlSR.ChangeTypeRemoveDisplayText, ServiceManager.Images.GetImageIndex(2709, SkinColors.Highlight)),
          new ImageComboBoxItem(SourceControlSR.ChangeTypeModifyDisplayText, SourceControlSR.ChangeTypeModifyDisplayText, ServiceManager.Images.GetImageIndex(2710, SkinColors.Highlight)),
        });

        repositoryConflictChangeType.SmallImages = ServiceManager.Images.ImageList;
        // The conflict editor has only one item, so only rows whose ChangeType equals the conflict
        // text get an icon.
        repositoryConflictChangeType.Items.Add(new ImageComboBoxItem(SourceControlSR.ChangeTypeConflictDisplayText, SourceControlSR.ChangeTypeConflictDisplayText, ServiceManager.Images.GetImageIndex(21, SkinColors.Highlight)));

        // The type editors only share the image list here. Their items are rebuilt by
        // FillTypeItems on every EndReload.
        repositoryCommitType.SmallImages = repositoryConflictType.SmallImages = repositoryGetLatestType.SmallImages = ServiceManager.Images.ImageList;

        barButtonItemHistory.ImageIndex = ServiceManager.Images.GetImageIndex(2705);
        barButtonItemRefresh.ImageIndex = ServiceManager.Images.GetImageIndex(43);
        barButtonItemSettings.ImageIndex = ServiceManager.Images.GetImageIndex(18);
        barButtonItemCollapseAll.ImageIndex = ServiceManager.Images.GetImageIndex(67);
        barButtonItemExpandAll.ImageIndex = ServiceManager.Images.GetImageIndex(66);
      }

      // The compare view is given the split container it sits in and the model's IoC container.
      compareHost.Initialize(GetModel().GetIocContainer(), splitContainer);

      // These field names replace any set in InitializeComponent. Each grid reads Checked,
      // ObjectName, Owner, Type and ChangeType from its items.
      gridCommit.DataSource = model.GetCommitItems();
      // From here on every change to the commit list re-runs the section layout. The current
      // contents are not replayed now, so the section stays hidden, as the designer left it, until
      // the first change or EndReload.
      model.GetCommitItems().ListChanged += OnCommitListChanged;
      colCommitCheck.FieldName = "Checked";
      colCommitName.FieldName = "ObjectName";
      colCommitOwner.FieldName = "Owner";
      colCommitType.FieldName = "Type";
      colCommitChangeType.FieldName = "ChangeType";

      gridGetLatest.DataSource = model.GetGetLatestItems();
      model.GetGetLatestItems().ListChanged += OnGetLatestListChanged;
      colGetLatestCheck.FieldName = "Checked";
      colGetLatestName.FieldName = "ObjectName";
      colGetLatestOwner.FieldName = "Owner";
      colGetLatestType.FieldName = "Type";
      colGetLatestChangeType.FieldName = "ChangeType";

      gridConflict.DataSource = model.GetConflictItems();
      model.GetConflictItems().ListChanged += OnConflictsListChanged;
      colConflictCheck.FieldName = "Checked";
      colConflictName.FieldName = "ObjectName";
      colConflictType.FieldName = "Type";
      colConflictChangeType.FieldName = "ChangeType";
      colConflictOwner.FieldName = "Owner";

      // Owner columns appear only when the server reports schema-name support.
      colCommitOwner.Visible = colGetLatestOwner.Visible = colConflictOwner.Visible = ((IPropertyProvider)context.Document.Link.GetDataConnectionSupport().ServerInformation).IsPropertySupported("SupportsSchemaName");
      
      // The check columns must be registered before the CheckGridViewHelper instances are created,
      // because each helper finds its check column through IsCheckColumn when it is constructed.
      gridViewGetLatest.AddCheckColumn(colGetLatestCheck);
      gridViewCommit.AddCheckColumn(colCommitCheck);
      gridViewConflict.AddCheckColumn(colConflictCheck);

      // These captions are copied from the conflict columns, which ApplyResources has already
      // localized. That call must stay earlier in the constructor.
      colCommitChangeType.Caption = colGetLatestChangeType.Caption = colConflictChangeType.Caption;
      colCommitType.Caption = colGetLatestType.Caption = colConflictType.Caption;

      // Each helper also hooks its view's KeyDown for Space handling, so the helpers are created
      // once and kept for the view's lifetime.
      commitViewHelper = new CheckGridViewHelper(gridViewCommit);
      getLatestViewHelper = new CheckGridViewHelper(gridViewGetLatest);
      conflictViewHelper = new CheckGridViewHelper(gridViewConflict);

      // Registration order sets the keyboard order: conflicts, then get-latest, then commit, each
      // as check box then grid.
      var keyboardNavigator = new KeyboardNavigator(scrollableControl);

      // Each registration adds the check box and then the grid, giving a flat list of six controls
      // that Up and Down walk through.
      keyboardNavigator.Register(tlpConflictHeader, chkIncludeAllConflict, gridConflict);
      keyboardNavigator.Register(tlpGetLatestHeader, chkIncludeAllGetLatest, gridGetLatest);
      keyboardNavigator.Register(tlpCommitHeader, chkIncludeAllCommit, gridCommit);

      // Buttons are widened for the Russian UI by 10 px with large system fonts and by 30 px
      // otherwise.
      if (string.Compare(ServiceManager.Shell.Culture.TwoLetterISOLanguageName, "ru", StringComparison.InvariantCultureIgnoreCase) == 0)
      {
        if (WinUtils.SystemHasLargeFonts)
        {
          btnCommit.Width += 10;
          btnGetLatest.Width += 10;
          btnTakeMine.Width += 10;
          btnTakeTheirs.Width += 10;
          btnMerge.Width += 10;
        }
        else
        {
          btnCommit.Width += 30;
          btnGetLatest.Width += 30;
          btnTakeMine.Width += 30;
          btnTakeTheirs.Width += 30;
          btnMerge.Width += 30;
        }
      }
    }

    #endregion

    #region Properties

    /// <summary>
    /// The diff view's shortcut context takes precedence whenever it is non-null.
    /// </summary>
    public string ShortcutContext => compareHost.ShortcutContext ?? model.ShortcutContext;

    #endregion

    #region IRefreshableView Members

    /// <summary>
    /// Returns the raw comment text, which is empty when the user typed nothing and the prompt is
    /// showing.
    /// </summary>
    public string GetComment() => edComment.Text;

    public void SetComment(string value) => edComment.Text = value;

    public bool IsCommitEnabled() => btnCommit.Enabled;

    /// <summary>
    /// One flag enables or disables get latest, undo and commit together. The conflict buttons are
    /// left as they are.
    /// </summary>
    public void SetOperationButtonsEnabled(bool enabled) => btnGetLatest.Enabled = btnUndo.Enabled = btnCommit.Enabled = enabled;

    public CompareHostControl GetCompareHost() => compareHost;

    public SourceControlActions.ActivityViewModel GetModel() => model;

    /// <summary>
    /// Starts a data reload and must be paired with EndReload, which ends the updates and restores
    /// selection. Selection is saved first because BeginUpdate clears selection and filters.
    /// </summary>
    public void BeginReload()
    {
      SaveSelection();
      // BeginUpdate clears each grid's filter and selection, which is why SaveSelection has to run
      // first.
      commitViewHelper.BeginUpdate();
      getLatestViewHelper.BeginUpdate();
      conflictViewHelper.BeginUpdate();
    }

    /// <summary>
    /// Because this is async void, an exception from RefreshAsync is rethrown on the UI
    /// synchronization context instead of being returned to the caller.
    /// </summary>
    public async void DoRefresh()
    {
      await model.RefreshAsync();
    }

    /// <summary>
    /// Finishes a reload started by BeginReload. It rebuilds the type lookups, re-lays out each section,
    /// reapplies filters and restores the saved selection.
    /// </summary>
    public void EndReload()
    {
      // Union removes duplicates, so each object type gets one combo item even when it appears in
      // several lists.
      IEnumerable<string> types = ((IEnumerable<CommitChangeItem>)GetModel().GetCommitItems()).Select(item => item.Type)
        .Union(((IEnumerable<GetLatestChangeItem>)GetModel().GetGetLatestItems()).Select(item => item.Type)
          .Union(((IEnumerable<ConflictChangeItem>)GetModel().GetConflictItems()).Select(item => item.Type)));

      // types is a deferred query, so each FillTypeItems call enumerates the three lists again.
      // All three editors receive the same set of types.
      FillTypeItems(types, repositoryGetLatestType);
      FillTypeItems(types, repositoryCommitType);
      FillTypeItems(types, repositoryConflictType);

      // Reset events are replayed by hand because the sections were not resized or recounted while
      // updates were suspended.
      OnConflictsListChanged(gridConflict.DataSource, new ListChangedEventArgs(ListChangedType.Reset, 0));
      // Replaying a Reset for each list re-runs visibility, column fitting, height and header
      // counts. The conflict replay goes first, so a non-empty conflict section is expanded before
      // the others.
      OnCommitListChanged(gridCommit.DataSource, new ListChangedEventArgs(ListChangedType.Reset, 0));
      OnGetLatestListChanged(gridGetLatest.DataSource, new ListChangedEventArgs(ListChangedType.Reset, 0));

      // EndUpdate must come after the replayed events and before RestoreSelection, so the saved
      // filter is back before a row is selected.
      commitViewHelper.EndUpdate();
      getLatestViewHelper.EndUpdate();
      conflictViewHelper.EndUpdate();

      // The three selection caches are unlocked only after the grids have resumed data updates.
      ObjectSelection first = GetModel().GetCommitCache();
      ObjectSelection second = GetModel().GetGetLatestCache();
      GetModel().GetConflictCache().IsLocked = false;
      second.IsLocked = false;
      first.IsLocked = false;

      // Section visibility is final at this point, and RestoreSelection depends on it when nothing
      // was saved.
      UpdateMessageVisibility();
      RestoreSelection();
    }

    public void FocusComment()
    {
      edComment.Focus();
    }

    /// <summary>
    /// Uses the same repository check as the constructor, so for other version-control types the
    /// button stays unbound and hidden.
    /// </summary>
    public void BindAssociateTask()
    {
      if (context.Document.Link.RepositoryInfo.VersionControl == VersionControlType.DBVC)
      {
        btnAssociateTask.Bind(context.Document);
      }
    }

    public void OnDefaultStyleChanged(IVisualStyleService styleService)
    {
      // Stores the grip colour for OnCommentPaint and recolours the three header strips from the
      // current skin.
      resizeGripColor = styleService.GetColor(SkinColors.Border);
      pnCommitHeaderColorBox.BackColor = styleService.GetColor(SkinColors.LocalChangesHeader);
      pnGetLatestHeaderColorBox.BackColor = styleService.GetColor(SkinColors.RemoteChangesHeader);
      pnConflictHeaderColorBox.BackColor = styleService.GetColor(SkinColors.ConflictsHeader);
    }

    #endregion

    #region Internal implementation

    protected override void WndProc(ref Message m)
    {
      // Only context-menu messages are examined. Every other message goes straight to the base
      // handler.
      if (m.Msg == WM_CONTEXTMENU)
      {
        // An lParam of -1 means the context menu was requested from the keyboard (the menu key or
        // Shift+F10), so there is no mouse position. The popup is anchored at the top-left corner
        // of whichever section header holds focus. Mouse-invoked menus fall through to the base
        // handler.
        if (unchecked((int)m.LParam.ToInt64()) == -1)
        {
          if (tlpCommitHeader.ContainsFocus)
          {
            popupMenuGridHeader.ShowPopup(tlpCommitHeader.PointToScreen(Point.Empty));
            return;
          }

          if (tlpGetLatestHeader.ContainsFocus)
          {
            popupMenuGridHeader.ShowPopup(tlpGetLatestHeader.PointToScreen(Point.Empty));
            return;
          }

          if (tlpConflictHeader.ContainsFocus)
          {
            popupMenuGridHeader.ShowPopup(tlpConflictHeader.PointToScreen(Point.Empty));
            return;
          }
        }
      }

      // This is also reached by a keyboard request when no header holds focus, and by every
      // mouse-invoked menu.
      base.WndProc(ref m);
    }

    /// <summary>
    /// Only the first selected row of the first grid with a selection is kept. Commit is checked
    /// first, then get-latest, then conflicts.
    /// </summary>
    private void SaveSelection()
    {
      // Stays null when no grid has a selected row, which leads to the Empty branch.
      DevExpress.XtraGrid.GridControl grid = null;

      if (gridViewCommit.SelectedRowsCount > 0)
      {
        grid = gridCommit;
      }
      else if (gridViewGetLatest.SelectedRowsCount > 0)
      {
        grid = gridGetLatest;
      }
      else if (gridViewConflict.SelectedRowsCount > 0)
      {
        grid = gridConflict;
      }

      if (grid == null)
      {
        savedSelection = SelectionPosition.Empty;
        return;
      }

      // Only the first selected handle is kept, so after a reload a multi-row selection comes back
      // as one row.
      savedSelection = new SelectionPosition
      {
        Grid = grid,
        RowHandle = ((CheckColumnGridView)grid.MainView).GetSelectedRows()[0]
      };
    }

    /// <summary>
    /// Reselects the saved row. If nothing was saved, or the saved grid is now empty, it selects
    /// the first row of the first visible section, in the order conflicts, get-latest, commit.
    /// </summary>
    private void RestoreSelection()
    {
      // Stays null when nothing was saved and all three sections are hidden. Then nothing is
      // selected and no comparison is shown.
      CheckColumnGridView view = null;

      if (savedSelection.IsEmpty)
      {
        if (tlpConflict.Visible)
        {
          view = gridViewConflict;
        }
        else if (tlpGetLatest.Visible)
        {
          view = gridViewGetLatest;
        }
        else if (tlpCommit.Visible)
        {
          view = gridViewCommit;
        }
      }
      else
      {
        // The saved grid always comes from SaveSelection, so its MainView is one of the three
        // CheckColumnGridView instances.
        view = (CheckColumnGridView)savedSelection.Grid.MainView;
        // Clearing the selection makes the recursive call take the empty branch, so the recursion
        // goes at most one level deep.
        if (view.DataRowCount == 0)
        {
          savedSelection = SelectionPosition.Empty;
          RestoreSelection();
          return;
        }
      }

      // The view is null only when no section is visible, for example when all three lists are
      // empty and the message panel is shown.
      if (view != null)
      {
        // The saved value is a row handle, not a data index. After the data changes it refers to
        // whichever row now has that handle.
        var rowHandle = savedSelection.IsEmpty ? view.GetRowHandle(0) : savedSelection.RowHandle;
        // The row is selected and focused, and the comparison is then requested explicitly. That
        // request also covers the case where the focused handle is unchanged and no
        // FocusedRowChanged event fires.
        view.SelectRow(rowHandle);
        view.FocusedRowHandle = rowHandle;

        // The model receives the data-source index, not the row handle, because sorting and
        // filtering make the two differ.
        model.ShowComparison((IList)view.DataSource, view.GetDataSourceRowIndex(view.FocusedRowHandle));
      }
    }

    /// <summary>
    /// The columns are made resizable only for BestFit and then locked again. The change-type and
    /// type columns keep the fitted width and cannot be resized by the user.
    /// </summary>
    private void FitColumns(DevExpress.XtraGrid.Columns.GridColumn changeTypeColumn, DevExpress.XtraGrid.Columns.GridColumn typeColumn, DevExpress.XtraGrid.Columns.GridColumn ownerColumn)
    {
      // The change-type and type columns are sized to their content with no row limit, because
      // BestFitMaxRowCount is -1 on all three views.
      changeTypeColumn.OptionsColumn.AllowSize = true;
      changeTypeColumn.OptionsColumn.FixedWidth = false;
      typeColumn.OptionsColumn.AllowSize = true;
      typeColumn.OptionsColumn.FixedWidth = false;

      changeTypeColumn.BestFit();
      typeColumn.BestFit();
      // The owner column is fitted but its size options are left untouched, unlike the two locked
      // columns.
      ownerColumn.BestFit();

      changeTypeColumn.OptionsColumn.AllowSize = false;
      changeTypeColumn.OptionsColumn.FixedWidth = true;
      typeColumn.OptionsColumn.AllowSize = false;
      typeColumn.OptionsColumn.FixedWidth = true;
    }

    /// <summary>
    /// Rebuilds the type editor so each cell shows a localized name and icon. The StaticData entry
    /// is always added, even when types is empty.
    /// </summary>
    private void FillTypeItems(IEnumerable<string> types, RepositoryItemImageComboBox repositoryItem)
    {
      // BeginUpdate and EndUpdate bracket the rebuild so the grid does not repaint between the
      // Clear and the last Add.
      repositoryItem.BeginUpdate();
      // The old items are dropped, so a type that no longer appears in any list loses its entry.
      repositoryItem.Items.Clear();

      foreach (var type in types)
      {
        var description = SytaTorUtils.GetStringResourceByType(type, false);
        // The item value is the raw type string, so a cell matches the entry whose value equals
        // the row's Type field. The displayed text is the localized description.
        repositoryItem.Items.Add(description, type, ServiceManager.Images.GetImageIndex(SytaTorUtils.GetImageByType(type), SkinColors.Highlight));
      }

      // The StaticData entry is added after the listed types, so it always comes last in the
      // editor's item list.
      repositoryItem.Items.Add(SourceControlSR.StaticData, "StaticData", ServiceManager.Images.GetImageIndex(2725, SkinColors.Highlight));

      repositoryItem.EndUpdate();
    }

    /// <summary>
    /// Called after every list change and every filter change, so a grid's height always follows
    /// the number of rows it currently shows.
    /// </summary>
    private void UpdateGridHeight(DevExpress.XtraGrid.GridControl grid, int headerHeight)
    {
      // The 1000000 px tall bounds act as an unlimited height, so the view reports the full height
      // of all its rows. The grid is then sized to show every row, and the outer scrollable
      // control does all the scrolling.
      int height = (grid.MainView.GetViewInfo() as GridViewInfo)
              .CalcRealViewHeight(new Rectangle(0, 0, ClientSize.Width, 1000000), true);

      // Caps the grid so that grid plus header never exceed short.MaxValue pixels. For example, a
      // 36 px header limits the grid to 32731 px, so the section's height stays within 16-bit
      // coordinates.
      grid.Height = Math.Min(short.MaxValue - headerHeight, height);
    }

    /// <summary>
    /// Keeps the commit header's caption and tri-state box in step with the items' Checked values.
    /// </summary>
    private void UpdateCommitHeader()
    {
      // Detaches the handler while CheckState is set from the counts. Otherwise the assignment
      // would feed back into OnIncludeAllCommitChanged and check or uncheck every item in the
      // model.
      chkIncludeAllCommit.CheckStateChanged -= OnIncludeAllCommitChanged;
      int checkedCount = GetCheckedCount(gridViewCommit, colCommitCheck);
      // The title format receives the checked count and the total item count. The total comes from
      // the whole data source, so filtered-out rows are included.
      chkIncludeAllCommit.Text = string.Format(SourceControlSR.LocalChangesTitle, checkedCount, ((IList)gridViewCommit.DataSource).Count);
      chkIncludeAllCommit.CheckState = GetCheckState(gridViewCommit, checkedCount);
      chkIncludeAllCommit.CheckStateChanged += OnIncludeAllCommitChanged;
    }

    private void UpdateGetLatestHeader()
    {
      // Detaches the handler so the computed state is not taken as a user click on the include-all
      // box.
      chkIncludeAllGetLatest.CheckStateChanged -= OnIncludeAllGetLatestChanged;
      // The count comes from the bound items, not from grid cells, so rows hidden by a filter
      // still count.
      int checkedCount = GetCheckedCount(gridViewGetLatest, colGetLatestCheck);
      chkIncludeAllGetLatest.Text = string.Format(SourceControlSR.RemoteChangesTitle, checkedCount, ((IList)gridViewGetLatest.DataSource).Count);
      chkIncludeAllGetLatest.CheckState = GetCheckState(gridViewGetLatest, checkedCount);
      chkIncludeAllGetLatest.CheckStateChanged += OnIncludeAllGetLatestChanged;
    }

    private void UpdateConflictHeader()
    {
      // Detaches the handler so the computed state is not taken as a user click on the include-all
      // box.
      chkIncludeAllConflict.CheckStateChanged -= OnIncludeAllConflictChanged;
      var checkedCount = GetCheckedCount(gridViewConflict, colConflictCheck);
      // The same caption pattern with the conflict title. For example, 2 checked out of 4
      // conflicts produces the Indeterminate state below.
      chkIncludeAllConflict.Text = string.Format(SourceControlSR.ConflictsTitle, checkedCount, ((IList)gridViewConflict.DataSource).Count);
      chkIncludeAllConflict.CheckState = GetCheckState(gridViewConflict, checkedCount);
      chkIncludeAllConflict.CheckStateChanged += OnIncludeAllConflictChanged;
    }

    /// <summary>
    /// Counts over the whole data source, so rows hidden by a filter still count as checked.
    /// </summary>
    private int GetCheckedCount(CheckColumnGridView view, DevExpress.XtraGrid.Columns.GridColumn checkColumn)
    {
      // The data source must be an enumerable of IChangeItem. The three model lists bound in the
      // constructor meet this.
      var items = (IEnumerable<IChangeItem>)view.DataSource;
      Argument.VerifyNotNull(items, "items");

      return items.Count(item => item.Checked);
    }

    /// <summary>
    /// Returns Unchecked for none checked, Checked only when every item is checked, and
    /// Indeterminate otherwise. For example, 3 of 5 checked gives Indeterminate.
    /// </summary>
    private CheckState GetCheckState(CheckColumnGridView view, int checkedCount)
    {
      if (checkedCount == 0)
      {
        return CheckState.Unchecked;
      }

      // An empty list returns Unchecked at the first test, so a list with 0 of 0 checked never
      // reads as Checked.
      return checkedCount == ((IList)view.DataSource).Count ? CheckState.Checked : CheckState.Indeterminate;
    }

    /// <summary>
    /// The message panel replaces the split view only when all three lists are empty. The text
    /// shows whether the last load was cancelled or failed.
    /// </summary>
    private void UpdateMessageVisibility()
    {
      // The message panel is checked from every empty-list path, but it appears only when all
      // three bound lists have no items.
      if (((IList)gridViewCommit.DataSource).Count == 0 && ((IList)gridViewConflict.DataSource).Count == 0 && ((IList)gridViewGetLatest.DataSource).Count == 0)
      {
        // A Canceled result shows the cancelled text, a Failed result shows the failed text, and
        // any other result shows the plain no-objects text with its refresh link.
        var state = model.GetOperationResult();
        lbNoObjects.Text = state == SourceControlActions.OperationResult.Canceled ? SourceControlSR.ActivityView_CancelledText :
                    state == SourceControlActions.OperationResult.Failed ? SourceControlSR.ActivityView_FailedText : SourceControlRes.ActivityView_lbNoObjects_Text;

        tlpMessage.Visible = true;
        // The send-errors link is shown only when the model reports problems from the last
        // operation.
        lbSendErrors.Visible = GetModel().HasProblems();
        splitContainer.Visible = false;
      }
      else
      {
        // With at least one non-empty list, the split view with the sections and the compare view
        // takes the whole area again.
        splitContainer.Visible = true;
        tlpMessage.Visible = false;
      }
    }

    /// <summary>
    /// Minus marks an expanded section and Plus a collapsed one. Only the given control's
    /// visibility changes.
    /// </summary>
    private void SetExpanded(Control control, TransparentButton button, bool expanded)
    {
      control.Visible = expanded;
      button.Kind = expanded ? ButtonPredefines.Minus : ButtonPredefines.Plus;
    }

    /// <summary>
    /// Marks the event handled so the grid does not scroll itself, and scrolls the outer container
    /// instead. A negative Delta scrolls down. Scrolling up is clamped at 0, so Value 50 with Delta
    /// 120 gives 0.
    /// </summary>
    private void ScrollByWheel(MouseEventArgs e)
    {
      // The outer scroll position moves by the raw wheel Delta: a Delta of -120 adds 120 to Value.
      DXMouseEventArgs.GetMouseArgs(e).Handled = true;

      var value = scrollableControl.VerticalScroll.Value;

      if (e.Delta < 0)
      {
        scrollableControl.VerticalScroll.Value += Math.Abs(e.Delta);
      }
      else if (value < e.Delta)
      {
        scrollableControl.VerticalScroll.Value = 0;
      }
      else
      {
        scrollableControl.VerticalScroll.Value -= e.Delta;
      }
    }

    /// <summary>
    /// Right-click on a header shows the header menu at the mouse position. Keyboard requests are
    /// handled in WndProc instead.
    /// </summary>
    private void OnHeaderMouseUp(object sender, MouseEventArgs e)
    {
      if (e.Button == MouseButtons.Right)
      {
        popupMenuGridHeader.ShowPopup(Cursor.Position);
      }
    }

    /// <summary>
    /// The new state comes from the grid's current visibility, so the button's Kind only follows it
    /// and is not read.
    /// </summary>
    private void OnCollapseButtonClick(object sender, EventArgs e)
    {
      var button = (TransparentButton)sender;
      var target = (Control)button.Tag;
      SetExpanded(target, button, !target.Visible);
    }

    private void OnCommentPaint(object sender, PaintEventArgs e)
    {
      // A new brush is created and disposed on every paint, so the colour always reflects the
      // latest style change.
      using (var brush = new SolidBrush(resizeGripColor))
      {
        // The grip square is centred on the bottom-right corner, so only its inner quarter is
        // visible. With gripSize 8 that is a 4×4 px patch.
        e.Graphics.FillRectangle(brush, new Rectangle(e.ClipRectangle.Width - gripSize / 2, e.ClipRectangle.Height - gripSize / 2, gripSize, gripSize));
      }
    }

    /// <summary>
    /// While the mouse is captured, the control's size follows the cursor, because e.X and e.Y are
    /// relative to the control's own origin. When not captured, the resize cursor appears only
    /// within gripSize pixels of the bottom-right corner.
    /// </summary>
    private void OnCommentMouseMove(object sender, MouseEventArgs e)
    {
      // Both the drag resize and the hover cursor are driven by the comment box itself, which is
      // the only control wired to this handler.
      var control = (Control)sender;
      if (control.Capture)
      {
        control.Size = new Size(e.X, e.Y);
        return;
      }
      if (e.X > control.Width - gripSize && e.Y > control.Height - gripSize)
      {
        control.Cursor = Cursors.SizeNWSE;
        return;
      }
      control.Cursor = Cursors.Default;
    }

    private void OnCommentMouseDown(object sender, MouseEventArgs e)
    {
      // Down, move and up form one drag: the mouse-down captures, moves resize while captured, and
      // the mouse-up releases.
      var control = (Control)sender;
      // The SizeNWSE cursor set in OnCommentMouseMove is the only signal that the press landed on
      // the grip.
      if (control.Cursor == Cursors.SizeNWSE)
      {
        // Capture keeps mouse moves coming to the comment box while the cursor is outside it, so
        // e.X and e.Y can grow past its current size.
        control.Capture = true;
      }
    }

    private void OnCommentMouseUp(object sender, MouseEventArgs e)
    {
      var control = (Control)sender;
      // While captured, OnCommentMouseMove returns before touching the cursor, so the cursor is
      // still SizeNWSE here and the capture is released.
      if (control.Cursor == Cursors.SizeNWSE)
      {
        control.Capture = false;
      }
    }

    /// <summary>
    /// As with DoRefresh, any exception from the model's operation is rethrown on the UI context
    /// because the handler is async void.
    /// </summary>
    private async void OnGetLatestClick(object sender, EventArgs e)
    {
      await model.GetLatestAsync();
    }

    /// <summary>
    /// Pressing Commit hands control to the model. Any checks on the comment or the checked items
    /// happen inside CommitAsync.
    /// </summary>
    private async void OnCommitClick(object sender, EventArgs e)
    {
      await model.CommitAsync();
    }

    #endregion

    #region Event handlers

    /// <summary>
    /// A non-empty conflict list always forces its section expanded. The other two sections keep
    /// their collapse state.
    /// </summary>
    private void OnConflictsListChanged(object sender, ListChangedEventArgs e)
    {
      // The sender is the conflict list, either from the binding list's own event or from
      // EndReload passing the grid's DataSource.
      var items = (ICollection)sender;

      if (items.Count > 0)
      {
        // The section panel is shown before the layout steps below, so column fitting and height
        // work on a visible grid.
        tlpConflict.Visible = true;

        if (btnCollapseConflict.Kind == ButtonPredefines.Plus)
        {
          // Expanding through the click handler changes the grid visibility and the button kind
          // together.
          OnCollapseButtonClick(btnCollapseConflict, EventArgs.Empty);
        }

        // Columns are fitted first, then the height is recomputed from the rows, and the header
        // count is refreshed last.
        FitColumns(colConflictChangeType, colConflictType, colConflictOwner);
        UpdateGridHeight(gridConflict, tlpConflictHeader.Height);
        UpdateConflictHeader();
      }
      else
      {
        // An empty conflict list hides the whole section, header included, and the message panel
        // may then replace the split view.
        tlpConflict.Visible = false;
        UpdateMessageVisibility();
      }
    }

    private void OnGetLatestListChanged(object sender, ListChangedEventArgs e)
    {
      var items = (ICollection)sender;
      // The collapse button is disabled when the list is empty. The section itself is hidden, and
      // the message panel may take its place.
      btnCollapseGetLatest.Enabled = items.Count > 0;

      if (items.Count == 0)
      {
        tlpGetLatest.Visible = false;
        UpdateMessageVisibility();
      }
      else
      {
        tlpGetLatest.Visible = true;
        FitColumns(colGetLatestChangeType, colGetLatestType, colGetLatestOwner);
        UpdateGridHeight(gridGetLatest, tlpGetLatestHeader.Height);
        UpdateGetLatestHeader();
      }
    }

    private void OnCommitListChanged(object sender, ListChangedEventArgs e)
    {
      var items = (ICollection)sender;
      // An empty commit list disables the collapse button and hides the section with its comment
      // box and buttons.
      btnCollapseCommit.Enabled = items.Count > 0;

      if (items.Count == 0)
      {
        tlpCommit.Visible = false;
        UpdateMessageVisibility();
      }
      else
      {
        tlpCommit.Visible = true;
        FitColumns(colCommitChangeType, colCommitType, colCommitOwner);
        UpdateGridHeight(gridCommit, tlpCommitHeader.Height);
        UpdateCommitHeader();
      }
    }

    /// <summary>
    /// Posts the editor value at once, so a single click on a check box raises CellValueChanged and
    /// updates the header count immediately.
    /// </summary>
    private void OnCheckEditValueChanged(object sender, EventArgs e)
    {
      // All three views are posted because this handler is shared by the three check-box
      // repository items and does not look at the sender.
      gridViewGetLatest.PostEditor();
      gridViewConflict.PostEditor();
      gridViewCommit.PostEditor();
    }

    private void OnConflictCellValueChanged(object sender, CellValueChangedEventArgs e)
    {
      // Each single check change recounts the conflict header, unless a group toggle has detached
      // this handler.
      UpdateConflictHeader();
    }

    private void OnGetLatestCellValueChanged(object sender, CellValueChangedEventArgs e)
    {
      UpdateGetLatestHeader();
    }

    private void OnCommitCellValueChanged(object sender, CellValueChangedEventArgs e)
    {
      UpdateCommitHeader();
    }

    /// <summary>
    /// Reattaches the handler removed in OnCommitBeforeGroupCheckToggle, then recounts the header
    /// once for the whole group.
    /// </summary>
    private void OnCommitGroupCheckToggled(object sender, GroupCheckToggledEventArgs e)
    {
      // Reattaching here balances the removal in the before handler. If only one of the pair
      // fired, the handler would be lost or attached twice.
      gridViewCommit.CellValueChanged += OnCommitCellValueChanged;
      UpdateCommitHeader();
    }

    private void OnGetLatestGroupCheckToggled(object sender, GroupCheckToggledEventArgs e)
    {
      // Balances OnGetLatestBeforeGroupCheckToggle, then counts the whole group's changes in a
      // single header update.
      gridViewGetLatest.CellValueChanged += OnGetLatestCellValueChanged;
      UpdateGetLatestHeader();
    }

    private void OnConflictGroupCheckToggled(object sender, GroupCheckToggledEventArgs e)
    {
      // Balances OnConflictBeforeGroupCheckToggle, then counts the whole group's changes in a
      // single header update.
      gridViewConflict.CellValueChanged += OnConflictCellValueChanged;
      UpdateConflictHeader();
    }

    /// <summary>
    /// Detaches the per-cell handler for the whole group toggle, so the header is not recounted
    /// once per row. The paired GroupCheckToggled handler reattaches it and recounts once.
    /// </summary>
    private void OnCommitBeforeGroupCheckToggle(object sender, GroupCheckToggledEventArgs e)
    {
      gridViewCommit.CellValueChanged -= OnCommitCellValueChanged;
    }

    /// <summary>
    /// Detaches the per-cell handler for the duration of the group toggle.
    /// OnGetLatestGroupCheckToggled reattaches it.
    /// </summary>
    private void OnGetLatestBeforeGroupCheckToggle(object sender, GroupCheckToggledEventArgs e)
    {
      gridViewGetLatest.CellValueChanged -= OnGetLatestCellValueChanged;
    }

    /// <summary>
    /// Detaches the per-cell handler for the duration of the group toggle.
    /// OnConflictGroupCheckToggled reattaches it.
    /// </summary>
    private void OnConflictBeforeGroupCheckToggle(object sender, GroupCheckToggledEventArgs e)
    {
      gridViewConflict.CellValueChanged -= OnConflictCellValueChanged;
    }

    private void OnConflictGridMouseWheel(object sender, MouseEventArgs e)
    {
      // Wheel events on a grid control scroll the outer panel, because each grid is sized to show
      // all its rows.
      ScrollByWheel(e);
    }

    private void OnGetLatestGridMouseWheel(object sender, MouseEventArgs e)
    {
      ScrollByWheel(e);
    }

    private void OnCommitGridMouseWheel(object sender, MouseEventArgs e)
    {
      ScrollByWheel(e);
    }

    private void OnIncludeAllGetLatestChanged(object sender, EventArgs e)
    {
      // AllowGrayed lets a user click cycle into Indeterminate. That state is turned into
      // Unchecked here, and the assignment raises this handler again with Unchecked, which then
      // applies the change. So a click past Checked clears everything.
      if (chkIncludeAllGetLatest.CheckState == CheckState.Indeterminate)
      {
        chkIncludeAllGetLatest.CheckState = CheckState.Unchecked;
        return;
      }

      // Only Checked or Unchecked reaches this point. Checked sets every item in the model and
      // Unchecked clears every item.
      model.SetGetLatestItemsChecked(chkIncludeAllGetLatest.CheckState == CheckState.Checked);
      // RefreshData makes the grid re-read the Checked values the model has just changed, before
      // the check states are updated.
      gridViewGetLatest.RefreshData();
      gridViewGetLatest.UpdateAllCheckStates();

      // The header update detaches this handler around its own assignment, so the recomputed state
      // does not re-enter here.
      UpdateGetLatestHeader();
    }

    private void OnIncludeAllCommitChanged(object sender, EventArgs e)
    {
      // An Indeterminate state from a click becomes Unchecked. The re-raised event then clears
      // every item.
      if (chkIncludeAllCommit.CheckState == CheckState.Indeterminate)
      {
        chkIncludeAllCommit.CheckState = CheckState.Unchecked;
        return;
      }

      // The model sets every commit item at once. The grid and its check states are then refreshed
      // from the changed items.
      model.SetCommitItemsChecked(chkIncludeAllCommit.CheckState == CheckState.Checked);
      gridViewCommit.RefreshData();
      gridViewCommit.UpdateAllCheckStates();

      UpdateCommitHeader();
    }

    private void OnIncludeAllConflictChanged(object sender, EventArgs e)
    {
      // An Indeterminate state from a click becomes Unchecked. The re-raised event then clears
      // every item.
      if (chkIncludeAllConflict.CheckState == CheckState.Indeterminate)
      {
        chkIncludeAllConflict.CheckState = CheckState.Unchecked;
        return;
      }

      // The model sets every conflict item at once. The grid and its check states are then
      // refreshed from the changed items.
      model.SetConflictItemsChecked(chkIncludeAllConflict.CheckState == CheckState.Checked);
      gridViewConflict.RefreshData();
      gridViewConflict.UpdateAllCheckStates();

      UpdateConflictHeader();
    }

    private void OnFocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
    {
      // Forwards the data-source index to the model rather than the row handle.
      var view = (GridView)sender;
      // All three grid views share this handler, so the sender tells which list the index belongs
      // to.
      model.ShowComparison((IList)view.DataSource, view.GetDataSourceRowIndex(e.FocusedRowHandle));
    }

    /// <summary>
    /// Keeps a selection in only one grid, so SaveSelection and the history menu act on the grid
    /// the user is in.
    /// </summary>
    private void OnGridViewGotFocus(object sender, EventArgs e)
    {
      var view = (GridView)sender;

      // Focusing one grid clears selection in the other two, so exactly one grid can hold a
      // selection.
      if (view == gridViewCommit)
      {
        gridViewConflict.ClearSelection();
        gridViewGetLatest.ClearSelection();
      }
      else if (view == gridViewConflict)
      {
        gridViewCommit.ClearSelection();
        gridViewGetLatest.ClearSelection();
      }
      else if (view == gridViewGetLatest)
      {
        gridViewCommit.ClearSelection();
        gridViewConflict.ClearSelection();
      }

      // Focusing a grid shows the comparison for its focused row even when that row did not
      // change.
      model.ShowComparison((IList)view.DataSource, view.GetDataSourceRowIndex(view.FocusedRowHandle));
    }

    /// <summary>
    /// The finally block restores selection even when the model throws.
    /// </summary>
    private void OnTakeMineClick(object sender, EventArgs e)
    {
      // The selection is saved before the model call, so the same position can be reselected after
      // the conflict list changes.
      SaveSelection();

      try
      {
        model.TakeMine();
      }
      finally
      {
        RestoreSelection();
      }
    }

    private void OnTakeTheirsClick(object sender, EventArgs e)
    {
      SaveSelection();

      try
      {
        // Same save, call and restore pattern as OnTakeMineClick, with the remote version taken
        // instead.
        model.TakeTheirs();
      }
      finally
      {
        RestoreSelection();
      }
    }

    private async void OnNoObjectsHyperlinkClick(object sender, HyperlinkClickEventArgs e)
    {
      // The refresh link in the empty-list message starts the same refresh as the Refresh menu
      // item.
      await model.RefreshAsync();
    }

    private void OnSendErrorsHyperlinkClick(object sender, HyperlinkClickEventArgs e)
    {
      // Sending the collected problems is left entirely to the model.
      model.SendProblems();
    }

    /// <summary>
    /// The grid height is recomputed because the filter changes the number of visible rows.
    /// </summary>
    private void OnColumnFilterChanged(object sender, EventArgs e)
    {
      // Stays 0 if the sender belongs to none of the three grids, which lifts the height cap to
      // short.MaxValue.
      int headerHeight = 0;
      if (((GridView)sender).GridControl == gridConflict) headerHeight = tlpConflictHeader.Height;
      else if (((GridView)sender).GridControl == gridGetLatest) headerHeight = tlpGetLatestHeader.Height;
      else if (((GridView)sender).GridControl == gridCommit) headerHeight = tlpCommitHeader.Height;

      UpdateGridHeight(((GridView)sender).GridControl, headerHeight);
    }

    /// <summary>
    /// Right expands a collapsed section and Left collapses an expanded one.
    /// OnIncludeAllInputKeyCheck is what lets these keys reach here.
    /// </summary>
    private void OnIncludeAllPreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
    {
      // The key is mapped to the collapse button of the same section as the focused include-all
      // box.
      TransparentButton button;
      if (sender == chkIncludeAllCommit)
      {
        button = btnCollapseCommit;
      }
      else if (sender == chkIncludeAllConflict)
      {
        button = btnCollapseConflict;
      }
      else if (sender == chkIncludeAllGetLatest)
      {
        button = btnCollapseGetLatest;
      }
      else
      {
        throw new ArgumentException("Unknown control.");
      }

      // Right on an expanded section and Left on a collapsed one do nothing, so the keys only open
      // or close.
      if ((e.KeyCode == Keys.Right && button.Kind == ButtonPredefines.Plus) ||
          (e.KeyCode == Keys.Left && button.Kind == ButtonPredefines.Minus))
      {
        OnCollapseButtonClick(button, EventArgs.Empty);
      }
    }

    /// <summary>
    /// Collects the selected items from the grid whose popup menu was used. The header menu has no
    /// history item, so the else branch always means the commit grid. Row handles are mapped to
    /// data-source indexes before indexing the model lists.
    /// </summary>
    private void OnHistoryItemClick(object sender, ItemClickEventArgs e)
    {
      var items = new List<IChangeItem>();

      // The same history item is linked into all three grid menus, so LinkedObject tells which
      // menu was clicked.
      if (e.Link.LinkedObject == popupMenuConflict)
      {
        foreach (int rowHandle in gridViewConflict.GetSelectedRows())
          items.Add((IChangeItem)model.GetConflictItems()[gridViewConflict.GetDataSourceRowIndex(rowHandle)]);
      }
      else if (e.Link.LinkedObject == popupMenuGetLatest)
      {
        foreach (int rowHandle in gridViewGetLatest.GetSelectedRows())
          items.Add((IChangeItem)model.GetGetLatestItems()[gridViewGetLatest.GetDataSourceRowIndex(rowHandle)]);
      }
      else
      {
        foreach (int rowHandle in gridViewCommit.GetSelectedRows())
          items.Add((IChangeItem)model.GetCommitItems()[gridViewCommit.GetDataSourceRowIndex(rowHandle)]);
      }

      // The list holds the selected items of one grid only, and may be empty if that grid has no
      // selection.
      model.ShowHistory(items);
    }

    private async void OnRefreshItemClick(object sender, ItemClickEventArgs e)
    {
      await model.RefreshAsync();
    }

    private void OnSettingsItemClick(object sender, ItemClickEventArgs e)
    {
      model.ShowOptions();
    }

    /// <summary>
    /// Expand all and collapse all toggle only the grids. A section with no items stays hidden
    /// through its own panel.
    /// </summary>
    private void OnExpandAllItemClick(object sender, ItemClickEventArgs e)
    {
      // Only collapsed grids are expanded. A section whose panel is hidden because its list is
      // empty stays hidden.
      if (gridConflict.Visible == false)
      {
        SetExpanded(gridConflict, btnCollapseConflict, true);
      }

      if (gridGetLatest.Visible == false)
      {
        SetExpanded(gridGetLatest, btnCollapseGetLatest, true);
      }

      if (gridCommit.Visible == false)
      {
        SetExpanded(gridCommit, btnCollapseCommit, true);
      }
    }

    private void OnCollapseAllItemClick(object sender, ItemClickEventArgs e)
    {
      // Collapse all hides only grids that are currently shown, so buttons already showing Plus
      // are left as they are.
      if (gridConflict.Visible)
      {
        SetExpanded(gridConflict, btnCollapseConflict, false);
      }

      if (gridGetLatest.Visible)
      {
        SetExpanded(gridGetLatest, btnCollapseGetLatest, false);
      }

      if (gridCommit.Visible)
      {
        SetExpanded(gridCommit, btnCollapseCommit, false);
      }
    }

    private void OnIncludeAllInputKeyCheck(object sender, PreviewKeyDownEventArgs e)
    {
      // The same handler serves the three include-all boxes. Any other sender is a wiring mistake
      // and throws.
      if (sender != chkIncludeAllCommit && sender != chkIncludeAllConflict && sender != chkIncludeAllGetLatest)
      {
        throw new ArgumentException("Unknown control.");
      }

      // Marks Left and Right as input keys. Without this the check edit would use them for focus
      // navigation, and the preview handler would never see them.
      e.IsInputKey = e.KeyCode == Keys.Right || e.KeyCode == Keys.Left;
    }

    /// <summary>
    /// The type columns use SortMode Custom, so the order comes from the TBDX comparer rather than
    /// from the raw type string.
    /// </summary>
    private void OnCustomColumnSort(object sender, CustomColumnSortEventArgs e)
    {
      if (e.Column == colCommitType || e.Column == colGetLatestType || e.Column == colConflictType)
      {
        // A new comparer is built for each comparison, with the direction taken from the column's
        // current sort order.
        var comparer = new SourceControlActions.StaticDataLastComparer(e.SortOrder == ColumnSortOrder.Ascending);
        e.Result = comparer.Compare((IChangeItem)e.RowObject1, (IChangeItem)e.RowObject2);
        // Handled tells the grid to use e.Result. Other columns fall through to the grid's default
        // ordering.
        e.Handled = true;
      }
    }

    #endregion

    #region Implementation of ICommandTarget

    /// <summary>
    /// Commands go to the diff view only when it has focus and is not in inline compare mode.
    /// Otherwise the model handles them.
    /// </summary>
    public CommandStatus UpdateCommand(ICommand command, object parameter)
    {
      // Inline compare mode always goes to the model, even when the compare view has focus.
      if (!compareHost.ContainsFocus || compareHost.Mode == VersionControlCompareMode.InlineCompare)
      {
        return model.UpdateCommand(command, parameter);
      }

      return compareHost.UpdateCommand(command, parameter);
    }

    public CommandStatus InvokeCommand(ICommand command, object parameter)
    {
      // Uses the same routing test as UpdateCommand, so a command's status and its execution come
      // from the same target.
      if (!compareHost.ContainsFocus || compareHost.Mode == VersionControlCompareMode.InlineCompare)
      {
        return model.InvokeCommand(command, parameter);
      }

      return compareHost.InvokeCommand(command, parameter);
    }

    #endregion

    /// <summary>
    /// Undo is started by the model. Like the other async void handlers, its exceptions surface on
    /// the UI context.
    /// </summary>
    private async void OnUndoClick(object sender, EventArgs e)
    {
      await model.UndoAsync();
    }

    /// <summary>
    /// Inverts Delta so a wheel turn away from the user moves content up. The result is clamped at
    /// 0, so Value 40 with Delta 120 gives 0.
    /// </summary>
    private void OnGridViewMouseWheel(object sender, MouseEventArgs e)
    {
      // Applied to the three grid views, while the grid controls use ScrollByWheel. Both move the
      // outer panel by the raw Delta.
      var delta = -e.Delta;
      var value = scrollableControl.VerticalScroll.Value + delta;
      if (value < 0)
      {
        value = 0;
      }

      scrollableControl.VerticalScroll.Value = value;
    }

    #region Nested Types

    /// <summary>
    /// Lets a handler declare extra keys as input keys, so the check edit receives them instead of
    /// losing them to dialog navigation.
    /// </summary>
    private class InputKeyCheckEdit : CheckEdit
    {
      /// <summary>
      /// Raised from IsInputKey for each key the control asks about. A handler marks a key as input
      /// through args.IsInputKey.
      /// </summary>
      public event EventHandler<PreviewKeyDownEventArgs> InputKeyCheck;

      protected override bool IsInputKey(Keys keyData)
      {
        if (InputKeyCheck != null)
        {
          var args = new PreviewKeyDownEventArgs(keyData);
          // The arguments are built from the key data alone. Only their IsInputKey flag is read
          // after the handlers run.
          InputKeyCheck(this, args);
          if (args.IsInputKey)
          {
            return true;
          }
        }

        // Keys no handler claims get the standard CheckEdit decision.
        return base.IsInputKey(keyData);
      }
    }

    /// <summary>
    /// Moves focus with Up and Down across the header check boxes and grids as one vertical list,
    /// skipping hidden controls. It scrolls the outer container so the newly focused control or row
    /// is visible.
    /// </summary>
    private class KeyboardNavigator
    {
      private readonly DevExpress.XtraEditors.XtraScrollableControl scrollableControl;
      /// <summary>
      /// Filled as check box and grid pairs in registration order, so Up and Down walk conflicts,
      /// get-latest and commit from top to bottom.
      /// </summary>
      private readonly List<Control> controls = new List<Control>();

      public KeyboardNavigator(DevExpress.XtraEditors.XtraScrollableControl scrollableControl)
      {
        this.scrollableControl = scrollableControl;
      }

      /// <summary>
      /// Hooks both the header click and key handling for one section. Its grid's focused-row
      /// changes also scroll the panel, on top of ActivityView's own FocusedRowChanged handler.
      /// </summary>
      public void Register(System.Windows.Forms.TableLayoutPanel header, CheckEdit checkEdit, DevExpress.XtraGrid.GridControl grid)
      {
        controls.Add(checkEdit);
        controls.Add(grid);
        var view = (GridView)grid.MainView;
        view.FocusedRowChanged += OnFocusedRowChanged;
        checkEdit.PreviewKeyDown += OnCheckEditPreviewKeyDown;
        view.KeyDown += OnGridViewKeyDown;
        header.MouseClick += OnHeaderMouseClick;
      }

      private void OnCheckEditPreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
      {
        var checkEdit = (CheckEdit)sender;

        // Both keys are tested separately, and only one can match a given press.
        if (e.KeyCode == Keys.Up)
        {
          // Moving up into a grid lands on its last visible row. Moving down lands on its first
          // row.
          var previous = GetPrevious(checkEdit);
          previous.Focus();
          // Landing on the last row means that pressing Up again keeps moving upward through the
          // grid.
          if (previous is GridControl previousGrid)
            ((GridView)previousGrid.MainView).MoveLastVisible();
          ScrollIntoView(previous);
        }

        if (e.KeyCode == Keys.Down)
        {
          var next = GetNext(checkEdit);
          next.Focus();
          if (next is GridControl nextGrid)
            ((GridView)nextGrid.MainView).MoveFirst();
          ScrollIntoView(next);
        }
      }

      private void OnGridViewKeyDown(object sender, KeyEventArgs e)
      {
        var view = (GridView)sender;

        // Focus leaves the grid only from the first or last visible row. Any other row keeps
        // normal row movement.
        if (e.KeyCode == Keys.Up && view.IsFirstRow)
        {
          // Leaving upward from a grid lands on its own section's check box, or the nearest
          // visible control above.
          var previous = GetPrevious(view.GridControl);
          previous.Focus();
          ScrollIntoView(previous);
        }

        if (e.KeyCode == Keys.Down && view.IsLastVisibleRow)
        {
          var next = GetNext(view.GridControl);
          next.Focus();
          ScrollIntoView(next);
        }
      }

      private void ScrollIntoView(Control control)
      {
        // Without a vertical scrollbar all content fits, so there is nothing to bring into view.
        if (scrollableControl.VerticalScroll.Visible == false)
        {
          return;
        }

        if (control is DevExpress.XtraGrid.GridControl grid)
        {
          ScrollToFocusedRow(grid);
          return;
        }

        // The visible area in content coordinates starts at the scroll Value. For example, Value
        // 200 with height 300 covers 200 to 500.
        var viewRectangle = new Rectangle(0, scrollableControl.VerticalScroll.Value, scrollableControl.Width, scrollableControl.Height);
        // A check edit sits in a header panel inside a section panel, so the section's top gives
        // its position within the scrolled content.
        var focusedControlRectangle = new Rectangle(0, control.Parent.Parent.Bounds.Top, control.Parent.Width, control.Parent.Height);

        // A header above the visible area is aligned to the top. For example, a header at 550 with
        // height 36 and LargeChange 300 sets Value to 550 + 36 - 300 = 286, showing 286 to 586.
        if (viewRectangle.Contains(focusedControlRectangle) == false)
        {
          if (viewRectangle.Y > focusedControlRectangle.Y)
          {
            scrollableControl.VerticalScroll.Value = focusedControlRectangle.Y;
          }
          else
          {
            // Scrolls so the control's bottom edge lines up with the bottom of the visible area.
            // LargeChange is the visible page height.
            scrollableControl.VerticalScroll.Value = focusedControlRectangle.Y + focusedControlRectangle.Height - scrollableControl.VerticalScroll.LargeChange;
          }
        }
      }

      private void ScrollToFocusedRow(DevExpress.XtraGrid.GridControl grid)
      {
        if (scrollableControl.VerticalScroll.Visible == false)
        {
          return;
        }

        var view = (GridView)grid.MainView;
        // A row that is not currently laid out has no row info, and then no scrolling is done.
        var gridRowInfo = ((GridViewInfo)view.GetViewInfo()).GetGridRowInfo(view.FocusedRowHandle);

        if (gridRowInfo != null)
        {
          // With the section at 329, the grid at 36 inside it and the row at 40, the row's content
          // Y is 405.
          var viewRectangle = new Rectangle(0, scrollableControl.VerticalScroll.Value, scrollableControl.Width, scrollableControl.Height);
          // The row's position in the scrolled content is the section top, plus the grid top
          // within the section, plus the row's Y offset within the grid.
          var focusedControlRectangle = new Rectangle(0, view.GridControl.Parent.Top + view.GridControl.Top + gridRowInfo.Bounds.Y, gridRowInfo.Bounds.Width, gridRowInfo.Bounds.Height);

          // The same top-or-bottom alignment as ScrollIntoView, applied to the focused row.
          if (viewRectangle.Contains(focusedControlRectangle) == false)
          {
            if (viewRectangle.Y > focusedControlRectangle.Y)
            {
              scrollableControl.VerticalScroll.Value = focusedControlRectangle.Y;
            }
            else
            {
              scrollableControl.VerticalScroll.Value = focusedControlRectangle.Y + focusedControlRectangle.Height - scrollableControl.VerticalScroll.LargeChange;
            }
          }
        }
      }

      /// <summary>
      /// Returns the nearest visible control above, skipping hidden ones recursively. If none is
      /// visible, it returns the control itself, so focus stays where it is. A control that was
      /// never registered throws.
      /// </summary>
      private Control GetPrevious(Control control)
      {
        // A control that was never registered throws, so the headers and grids passed in must come
        // from Register.
        var index = controls.IndexOf(control);

        if (index == -1)
        {
          throw new ArgumentException("Control is not found.");
        }

        var i = index;
        // The first control has nothing above it and returns itself, so Up from the conflict check
        // box does nothing.
        if (i > 0)
        {
          i--;
        }
        else
        {
          return control;
        }

        var result = controls[i];
        // A hidden control is skipped by searching again from it. For example, with the get-latest
        // section hidden, Up from the commit check box (index 4) skips indexes 3 and 2 and returns
        // the conflict grid.
        if (!result.Visible)
        {
          var previous = GetPrevious(result);
          // If the search from the hidden control found nothing visible above, it returns that
          // control, and the original control is kept instead.
          if (previous == result)
          {
            return control;
          }
          result = previous;
        }

        return result;
      }

      /// <summary>
      /// Returns the nearest visible control below. If none is visible, it returns the control
      /// itself.
      /// </summary>
      private Control GetNext(Control control)
      {
        var index = controls.IndexOf(control);

        if (index == -1)
        {
          throw new ArgumentException("Control is not found.");
        }

        var i = index;
        // The last control has nothing below it, so Down from the commit grid leaves focus where
        // it is.
        if (i < controls.Count - 1)
        {
          i++;
        }
        else
        {
          return control;
        }

        var result = controls[i];
        if (!result.Visible)
        {
          // Mirrors GetPrevious: hidden controls below are skipped recursively, with the original
          // control kept when nothing visible remains.
          var next = GetNext(result);
          if (next == result)
          {
            return control;
          }
          result = next;
        }

        return result;
      }

      private void OnHeaderMouseClick(object sender, MouseEventArgs e)
      {
        InputKeyCheckEdit checkEdit = null;

        // Clicking a header focuses its first InputKeyCheckEdit, so keyboard navigation can start
        // from that section.
        foreach (Control item in ((Control)sender).Controls)
        {
          checkEdit = item as InputKeyCheckEdit;
          if (checkEdit != null)
          {
            break;
          }
        }

        // A header without an InputKeyCheckEdit leaves focus unchanged.
        checkEdit?.Focus();
      }

      private void OnFocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
      {
        var gridView = (GridView)sender;
        // Any focused-row change, by keyboard or mouse, scrolls the outer panel so the new row is
        // visible.
        ScrollToFocusedRow(gridView.GridControl);
      }
    }

    /// <summary>
    /// Keeps the view's filter across a data reload and lets Space toggle the check box from any
    /// column.
    /// </summary>
    private class CheckGridViewHelper
    {
      /// <summary>
      /// Each helper serves one grid view and is kept for the view's lifetime through its KeyDown
      /// subscription.
      /// </summary>
      private readonly CheckColumnGridView view;
      private readonly DevExpress.XtraGrid.Columns.GridColumn checkColumn;
      /// <summary>
      /// The filter string captured by BeginUpdate and put back by EndUpdate. It is null before the
      /// first reload.
      /// </summary>
      private string savedFilter;

      public CheckGridViewHelper(CheckColumnGridView view)
      {
        // The last check column found is used. If none is found, checkColumn stays null.
        foreach (DevExpress.XtraGrid.Columns.GridColumn item in view.Columns)
        {
          if (view.IsCheckColumn(item))
          {
            checkColumn = item;
          }
        }

        this.view = view;
        // The view is stored only after the column search, which works on the view parameter
        // directly.
        this.view.KeyDown += OnKeyDown;
      }

      public void BeginUpdate()
      {
        // The filter is saved and cleared before BeginDataUpdate so the reload sees every row.
        // EndUpdate puts the filter back.
        savedFilter = view.ActiveFilterString;
        // Selection is cleared here, so the selection for the whole reload must already be in
        // savedSelection.
        view.ClearSelection();
        view.ClearColumnsFilter();
        view.BeginDataUpdate();
      }

      public void EndUpdate()
      {
        // LayoutChanged runs after the data update ends so the view recalculates before the old
        // filter is reapplied.
        view.EndDataUpdate();
        view.LayoutChanged();
        // Reapplying the saved filter after the data reload hides the same kinds of rows as
        // before.
        view.ActiveFilterString = savedFilter;
      }

      /// <summary>
      /// Space pressed outside the check column moves focus to it and opens the editor with the
      /// same key, so the row's box toggles.
      /// </summary>
      private void OnKeyDown(object sender, KeyEventArgs e)
      {
        // Space already in the check column is left to the grid's own editor handling.
        if (e.KeyCode == Keys.Space && view.FocusedColumn != checkColumn)
        {
          view.FocusedColumn = checkColumn;
          // The key event is passed on so the activated check editor receives the same Space
          // press.
          view.ShowEditorByKey(e);
        }
      }
    }

    /// <summary>
    /// Grid is null exactly when nothing is saved. Empty is the default value.
    /// </summary>
    private struct SelectionPosition
    {
      public DevExpress.XtraGrid.GridControl Grid;

      /// <summary>
      /// A grid row handle, not a data-source index. RestoreSelection converts it with
      /// GetDataSourceRowIndex before calling the model.
      /// </summary>
      public int RowHandle;

      /// <summary>
      /// Equal to default(SelectionPosition), so a field that was never assigned also counts as
      /// empty.
      /// </summary>
      public static readonly SelectionPosition Empty = new SelectionPosition();

      public bool IsEmpty => Grid == null;
    }

    #endregion

    protected override void Dispose(bool disposing)
    {
      // components owns the popup menus and bar manager created with it. Child controls are
      // disposed by the base class.
      if (disposing && components != null)
      {
        components.Dispose();
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the control tree and wires the event handlers used above. The three section panels
    /// start hidden, and the message panel is added before the split container. BeginInit and
    /// SuspendLayout calls hold initialization and layout until all properties are set.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.splitContainer = new DevExpress.XtraEditors.SplitContainerControl();
      this.borderBottom = new Devart.Shell.Controls.BorderControl();
      this.scrollableControl = new DevExpress.XtraEditors.XtraScrollableControl();
      this.tlpContent = new System.Windows.Forms.TableLayoutPanel();
      this.tlpConflict = new System.Windows.Forms.TableLayoutPanel();
      this.gridConflict = new Devart.Shell.Controls.CustomGridControl();
      this.gridViewConflict = new Devart.Shell.Controls.CheckColumnGridView();
      this.colConflictCheck = new DevExpress.XtraGrid.Columns.GridColumn();
      this.repositoryConflictCheck = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
      this.colConflictChangeType = new DevExpress.XtraGrid.Columns.GridColumn();
      this.repositoryConflictChangeType = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
      this.colConflictType = new DevExpress.XtraGrid.Columns.GridColumn();
      this.repositoryConflictType = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
      this.colConflictName = new DevExpress.XtraGrid.Columns.GridColumn();
      this.colConflictOwner = new DevExpress.XtraGrid.Columns.GridColumn();
      this.popupMenuConflict = new Devart.Windows.Forms.XtraBars.DPopupMenu(this.components);
      this.barButtonItemHistory = new Devart.Windows.Forms.XtraBars.DBarButtonItem();
      this.barButtonItemRefresh = new Devart.Windows.Forms.XtraBars.DBarButtonItem();
      this.barButtonItemSettings = new Devart.Windows.Forms.XtraBars.DBarButtonItem();
      this.barButtonItemCollapseAll = new Devart.Windows.Forms.XtraBars.DBarButtonItem();
      this.barButtonItemExpandAll = new Devart.Windows.Forms.XtraBars.DBarButtonItem();
      this.barManager = new Devart.Shell.UI.XtraBars.BitmapBarManager(this.components);
      this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
      this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
      this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
      this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
      this.tlpConflictHeader = new System.Windows.Forms.TableLayoutPanel();
      this.chkIncludeAllConflict = new ActivityView.InputKeyCheckEdit();
      this.pnConflictHeaderColorBox = new System.Windows.Forms.Panel();
      this.btnCollapseConflict = new Devart.Windows.Forms.XtraEditors.TransparentButton();
      this.btnTakeMine = new DevExpress.XtraEditors.SimpleButton();
      this.btnTakeTheirs = new DevExpress.XtraEditors.SimpleButton();
      this.btnMerge = new DevExpress.XtraEditors.SimpleButton();
      this.tlpGetLatest = new System.Windows.Forms.TableLayoutPanel();
      this.gridGetLatest = new Devart.Shell.Controls.CustomGridControl();
      this.gridViewGetLatest = new Devart.Shell.Controls.CheckColumnGridView();
      this.colGetLatestCheck = new DevExpress.XtraGrid.Columns.GridColumn();
      this.repositoryGetLatestCheck = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
      this.colGetLatestType = new DevExpress.XtraGrid.Columns.GridColumn();
      this.repositoryGetLatestType = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
      this.colGetLatestName = new DevExpress.XtraGrid.Columns.GridColumn();
      this.colGetLatestChangeType = new DevExpress.XtraGrid.Columns.GridColumn();
      this.repositoryGetLatestChangeType = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
      this.colGetLatestOwner = new DevExpress.XtraGrid.Columns.GridColumn();
      this.popupMenuGetLatest = new Devart.Windows.Forms.XtraBars.DPopupMenu(this.components);
      this.tlpGetLatestHeader = new System.Windows.Forms.TableLayoutPanel();
      this.chkIncludeAllGetLatest = new ActivityView.InputKeyCheckEdit();
      this.pnGetLatestHeaderColorBox = new System.Windows.Forms.Panel();
      this.btnCollapseGetLatest = new Devart.Windows.Forms.XtraEditors.TransparentButton();
      this.btnGetLatest = new DevExpress.XtraEditors.SimpleButton();
      this.tlpCommit = new System.Windows.Forms.TableLayoutPanel();
      this.gridCommit = new Devart.Shell.Controls.CustomGridControl();
      this.gridViewCommit = new Devart.Shell.Controls.CheckColumnGridView();
      this.colCommitType = new DevExpress.XtraGrid.Columns.GridColumn();
      this.repositoryCommitType = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
      this.colCommitName = new DevExpress.XtraGrid.Columns.GridColumn();
      this.colCommitCheck = new DevExpress.XtraGrid.Columns.GridColumn();
      this.repositoryCommitCheckEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
      this.colCommitChangeType = new DevExpress.XtraGrid.Columns.GridColumn();
      this.repositoryCommitChangeType = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
      this.colCommitOwner = new DevExpress.XtraGrid.Columns.GridColumn();
      this.popupMenuCommit = new Devart.Windows.Forms.XtraBars.DPopupMenu(this.components);
      this.tlpCommitHeader = new System.Windows.Forms.TableLayoutPanel();
      this.btnUndo = new DevExpress.XtraEditors.DropDownButton();
      this.chkIncludeAllCommit = new ActivityView.InputKeyCheckEdit();
      this.pnCommitHeaderColorBox = new System.Windows.Forms.Panel();
      this.btnCollapseCommit = new Devart.Windows.Forms.XtraEditors.TransparentButton();
      this.btnAssociateTask = new AssociateTaskButton();
      this.btnCommit = new DevExpress.XtraEditors.DropDownButton();
      this.edComment = new DevExpress.XtraEditors.MemoEdit();
      this.compareHost = new Devart.SytaTor.VersionControl.CompareHostControl();
      this.popupMenuGridHeader = new Devart.Windows.Forms.XtraBars.DPopupMenu(this.components);
      this.tlpMessage = new System.Windows.Forms.TableLayoutPanel();
      this.lbNoObjects = new DevExpress.XtraEditors.LabelControl();
      this.lbSendErrors = new DevExpress.XtraEditors.LabelControl();
      ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
      this.splitContainer.SuspendLayout();
      this.scrollableControl.SuspendLayout();
      this.tlpContent.SuspendLayout();
      this.tlpConflict.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.gridConflict)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.gridViewConflict)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryConflictCheck)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryConflictChangeType)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryConflictType)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.popupMenuConflict)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
      this.tlpConflictHeader.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.chkIncludeAllConflict.Properties)).BeginInit();
      this.tlpGetLatest.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.gridGetLatest)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.gridViewGetLatest)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryGetLatestCheck)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryGetLatestType)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryGetLatestChangeType)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.popupMenuGetLatest)).BeginInit();
      this.tlpGetLatestHeader.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.chkIncludeAllGetLatest.Properties)).BeginInit();
      this.tlpCommit.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.gridCommit)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.gridViewCommit)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryCommitType)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryCommitCheckEdit)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryCommitChangeType)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.popupMenuCommit)).BeginInit();
      this.tlpCommitHeader.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.chkIncludeAllCommit.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.edComment.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.popupMenuGridHeader)).BeginInit();
      this.SuspendLayout();
      // 
      // splitContainer
      // 
      this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
      this.splitContainer.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.Panel2;
      this.splitContainer.Horizontal = false;
      this.splitContainer.Location = new System.Drawing.Point(0, 0);
      this.splitContainer.Name = "splitContainer";
      // 
      // splitContainer.Panel1
      // 
      this.splitContainer.Panel1.Controls.Add(this.borderBottom);
      this.splitContainer.Panel1.Controls.Add(this.scrollableControl);
      // 
      // splitContainer.Panel2
      // 
      this.splitContainer.Panel2.Controls.Add(this.compareHost);
      this.splitContainer.Size = new System.Drawing.Size(995, 783);
      this.splitContainer.SplitterPosition = 209;
      this.splitContainer.TabIndex = 4;
      // 
      // borderBottom
      // 
      this.borderBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.borderBottom.Location = new System.Drawing.Point(0, 568);
      this.borderBottom.Name = "borderBottom";
      this.borderBottom.Size = new System.Drawing.Size(995, 1);
      this.borderBottom.TabIndex = 6;
      // 
      // scrollableControl
      // 
      this.scrollableControl.Controls.Add(this.tlpContent);
      this.scrollableControl.Dock = System.Windows.Forms.DockStyle.Fill;
      this.scrollableControl.Location = new System.Drawing.Point(0, 0);
      this.scrollableControl.Name = "scrollableControl";
      this.scrollableControl.Size = new System.Drawing.Size(995, 569);
      this.scrollableControl.TabIndex = 5;
      // 
      // tlpContent
      // 
      this.tlpContent.AutoSize = true;
      this.tlpContent.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.tlpContent.ColumnCount = 1;
      this.tlpContent.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tlpContent.Controls.Add(this.tlpConflict, 0, 1);
      this.tlpContent.Controls.Add(this.tlpGetLatest, 0, 2);
      this.tlpContent.Controls.Add(this.tlpCommit, 0, 3);
      this.tlpContent.Dock = System.Windows.Forms.DockStyle.Top;
      this.tlpContent.Location = new System.Drawing.Point(0, 0);
      this.tlpContent.Margin = new System.Windows.Forms.Padding(0);
      this.tlpContent.Name = "tlpContent";
      this.tlpContent.RowCount = 4;
      this.tlpContent.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tlpContent.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tlpContent.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tlpContent.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tlpContent.Size = new System.Drawing.Size(995, 490);
      this.tlpContent.TabIndex = 4;
      // 
      // tlpConflict
      // 
      this.tlpConflict.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.tlpConflict.AutoSize = true;
      this.tlpConflict.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.tlpConflict.ColumnCount = 1;
      this.tlpConflict.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tlpConflict.Controls.Add(this.gridConflict, 0, 1);
      this.tlpConflict.Controls.Add(this.tlpConflictHeader, 0, 0);
      this.tlpConflict.Location = new System.Drawing.Point(0, 0);
      this.tlpConflict.Margin = new System.Windows.Forms.Padding(0);
      this.tlpConflict.Name = "tlpConflict";
      this.tlpConflict.RowCount = 2;
      this.tlpConflict.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tlpConflict.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tlpConflict.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      this.tlpConflict.Size = new System.Drawing.Size(995, 159);
      this.tlpConflict.TabIndex = 4;
      this.tlpConflict.Visible = false;
      // 
      // gridConflict
      // 
      this.gridConflict.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.tlpConflict.SetColumnSpan(this.gridConflict, 2);
      this.gridConflict.CurrentPageOffset = 0;
      this.gridConflict.EditImmediatelly = false;
      this.gridConflict.Location = new System.Drawing.Point(0, 36);
      this.gridConflict.MainView = this.gridViewConflict;
      this.gridConflict.Margin = new System.Windows.Forms.Padding(0);
      this.gridConflict.Name = "gridConflict";
      this.gridConflict.PopupMenu = this.popupMenuConflict;
      this.gridConflict.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryConflictCheck,
            this.repositoryConflictType,
            this.repositoryConflictChangeType});
      this.gridConflict.Size = new System.Drawing.Size(995, 123);
      this.gridConflict.TabIndex = 5;
      this.gridConflict.UseDisabledStatePainter = false;
      this.gridConflict.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewConflict});
      this.gridConflict.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.OnConflictGridMouseWheel);
      // 
      // gridViewConflict
      // 
      this.gridViewConflict.AllowEditorNullInput = false;
      this.gridViewConflict.AllowReorderingDuringCustomization = false;
      this.gridViewConflict.AlwaysShowHint = true;
      this.gridViewConflict.BestFitMaxColumnsCount = ((ushort)(0));
      this.gridViewConflict.BestFitMaxRowCount = -1;
      this.gridViewConflict.ColumnPanelRowHeight = 0;
      this.gridViewConflict.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colConflictCheck,
            this.colConflictChangeType,
            this.colConflictType,
            this.colConflictName,
            this.colConflictOwner});
      this.gridViewConflict.CustomizationHelpKeyword = "Devart.Shell.VisibleColumns";
      this.gridViewConflict.DoubleClickSupressesClick = false;
      this.gridViewConflict.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
      this.gridViewConflict.GridControl = this.gridConflict;
      this.gridViewConflict.GroupFormat = "[#image]{1} {2}";
      this.gridViewConflict.GroupRowHeight = 32;
      this.gridViewConflict.KeepSelection = false;
      this.gridViewConflict.Name = "gridViewConflict";
      this.gridViewConflict.OptionsCustomization.AllowColumnMoving = false;
      this.gridViewConflict.OptionsSelection.EnableAppearanceFocusedCell = false;
      this.gridViewConflict.OptionsSelection.UseIndicatorForSelection = false;
      this.gridViewConflict.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
      this.gridViewConflict.OptionsView.ShowGroupPanel = false;
      this.gridViewConflict.OptionsView.ShowIndicator = false;
      this.gridViewConflict.OptionsView.WaitAnimationOptions = DevExpress.XtraEditors.WaitAnimationOptions.Auto;
      this.gridViewConflict.RowHeight = 0;
      this.gridViewConflict.SimulateMultiCheck = true;
      this.gridViewConflict.UseGdiPlusPainter = false;
      this.gridViewConflict.BeforeGroupCheckToggle += new Devart.Shell.Controls.GroupCheckToggledEventHandler(this.OnConflictBeforeGroupCheckToggle);
      this.gridViewConflict.GroupCheckToggled += new Devart.Shell.Controls.GroupCheckToggledEventHandler(this.OnConflictGroupCheckToggled);
      this.gridViewConflict.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.OnFocusedRowChanged);
      this.gridViewConflict.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.OnConflictCellValueChanged);
      this.gridViewConflict.ColumnFilterChanged += new System.EventHandler(this.OnColumnFilterChanged);
      this.gridViewConflict.CustomColumnSort += new DevExpress.XtraGrid.Views.Base.CustomColumnSortEventHandler(this.OnCustomColumnSort);
      this.gridViewConflict.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.OnGridViewMouseWheel);
      this.gridViewConflict.GotFocus += new System.EventHandler(this.OnGridViewGotFocus);
      // 
      // colConflictCheck
      // 
      this.colConflictCheck.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
      this.colConflictCheck.ColumnEdit = this.repositoryConflictCheck;
      this.colConflictCheck.MaxWidth = 24;
      this.colConflictCheck.MinWidth = 24;
      this.colConflictCheck.Name = "colConflictCheck";
      this.colConflictCheck.OptionsColumn.AllowSize = false;
      this.colConflictCheck.OptionsColumn.ShowCaption = false;
      this.colConflictCheck.Visible = true;
      this.colConflictCheck.VisibleIndex = 0;
      this.colConflictCheck.Width = 24;
      // 
      // repositoryConflictCheck
      // 
      this.repositoryConflictCheck.AutoHeight = false;
      this.repositoryConflictCheck.Caption = "Check";
      this.repositoryConflictCheck.Name = "repositoryConflictCheck";
      this.repositoryConflictCheck.EditValueChanged += new System.EventHandler(this.OnCheckEditValueChanged);
      // 
      // colConflictChangeType
      // 
      this.colConflictChangeType.Caption = "Change Type";
      this.colConflictChangeType.ColumnEdit = this.repositoryConflictChangeType;
      this.colConflictChangeType.Name = "colConflictChangeType";
      this.colConflictChangeType.OptionsColumn.AllowEdit = false;
      this.colConflictChangeType.Visible = true;
      this.colConflictChangeType.VisibleIndex = 1;
      this.colConflictChangeType.Width = 91;
      // 
      // repositoryConflictChangeType
      // 
      this.repositoryConflictChangeType.AutoHeight = false;
      this.repositoryConflictChangeType.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
      this.repositoryConflictChangeType.Name = "repositoryConflictChangeType";
      // 
      // colConflictType
      // 
      this.colConflictType.Caption = "Type";
      this.colConflictType.ColumnEdit = this.repositoryConflictType;
      this.colConflictType.Name = "colConflictType";
      this.colConflictType.OptionsColumn.AllowEdit = false;
      this.colConflictType.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
      this.colConflictType.Visible = true;
      this.colConflictType.VisibleIndex = 2;
      this.colConflictType.Width = 120;
      // 
      // repositoryConflictType
      // 
      this.repositoryConflictType.AutoHeight = false;
      this.repositoryConflictType.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
      this.repositoryConflictType.Name = "repositoryConflictType";
      // 
      // colConflictName
      // 
      this.colConflictName.Caption = "Name";
      this.colConflictName.Name = "colConflictName";
      this.colConflictName.OptionsColumn.AllowEdit = false;
      this.colConflictName.Visible = true;
      this.colConflictName.VisibleIndex = 3;
      this.colConflictName.Width = 682;
      // 
      // colConflictOwner
      // 
      this.colConflictOwner.Caption = "Owner";
      this.colConflictOwner.Name = "colConflictOwner";
      this.colConflictOwner.OptionsColumn.AllowEdit = false;
      this.colConflictOwner.Visible = true;
      this.colConflictOwner.VisibleIndex = 4;
      // 
      // popupMenuConflict
      // 
      this.popupMenuConflict.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemHistory),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemRefresh, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemSettings),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemCollapseAll, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemExpandAll)});
      this.popupMenuConflict.Manager = this.barManager;
      this.popupMenuConflict.Name = "popupMenuConflict";
      // 
      // barButtonItemHistory
      // 
      this.barButtonItemHistory.Caption = "View Changes &History";
      this.barButtonItemHistory.Id = 0;
      this.barButtonItemHistory.Name = "barButtonItemHistory";
      this.barButtonItemHistory.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnHistoryItemClick);
      // 
      // barButtonItemRefresh
      // 
      this.barButtonItemRefresh.Caption = "&Refresh";
      this.barButtonItemRefresh.Id = 1;
      this.barButtonItemRefresh.Name = "barButtonItemRefresh";
      this.barButtonItemRefresh.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnRefreshItemClick);
      // 
      // barButtonItemSettings
      // 
      this.barButtonItemSettings.Caption = "&Settings";
      this.barButtonItemSettings.Id = 2;
      this.barButtonItemSettings.Name = "barButtonItemSettings";
      this.barButtonItemSettings.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnSettingsItemClick);
      // 
      // barButtonItemCollapseAll
      // 
      this.barButtonItemCollapseAll.Caption = "C&ollapse All";
      this.barButtonItemCollapseAll.Id = 3;
      this.barButtonItemCollapseAll.Name = "barButtonItemCollapseAll";
      this.barButtonItemCollapseAll.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnCollapseAllItemClick);
      // 
      // barButtonItemExpandAll
      // 
      this.barButtonItemExpandAll.Caption = "&Expand All";
      this.barButtonItemExpandAll.Id = 4;
      this.barButtonItemExpandAll.Name = "barButtonItemExpandAll";
      this.barButtonItemExpandAll.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnExpandAllItemClick);
      // 
      // barManager
      // 
      this.barManager.DockControls.Add(this.barDockControlTop);
      this.barManager.DockControls.Add(this.barDockControlBottom);
      this.barManager.DockControls.Add(this.barDockControlLeft);
      this.barManager.DockControls.Add(this.barDockControlRight);
      this.barManager.Form = this;
      this.barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barButtonItemHistory,
            this.barButtonItemRefresh,
            this.barButtonItemSettings,
            this.barButtonItemCollapseAll,
            this.barButtonItemExpandAll});
      this.barManager.MaxItemId = 5;
      // 
      // barDockControlTop
      // 
      this.barDockControlTop.CausesValidation = false;
      this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
      this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
      this.barDockControlTop.Manager = this.barManager;
      this.barDockControlTop.Size = new System.Drawing.Size(995, 0);
      // 
      // barDockControlBottom
      // 
      this.barDockControlBottom.CausesValidation = false;
      this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.barDockControlBottom.Location = new System.Drawing.Point(0, 783);
      this.barDockControlBottom.Manager = this.barManager;
      this.barDockControlBottom.Size = new System.Drawing.Size(995, 0);
      // 
      // barDockControlLeft
      // 
      this.barDockControlLeft.CausesValidation = false;
      this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
      this.barDockControlLeft.Location = new System.Drawing.Point(0, 0);
      this.barDockControlLeft.Manager = this.barManager;
      this.barDockControlLeft.Size = new System.Drawing.Size(0, 783);
      // 
      // barDockControlRight
      // 
      this.barDockControlRight.CausesValidation = false;
      this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
      this.barDockControlRight.Location = new System.Drawing.Point(995, 0);
      this.barDockControlRight.Manager = this.barManager;
      this.barDockControlRight.Size = new System.Drawing.Size(0, 783);
      // 
      // tlpConflictHeader
      // 
      this.tlpConflictHeader.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.tlpConflictHeader.AutoSize = true;
      this.tlpConflictHeader.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.tlpConflictHeader.ColumnCount = 7;
      this.tlpConflictHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 8F));
      this.tlpConflictHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 32F));
      this.tlpConflictHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.tlpConflictHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.tlpConflictHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.tlpConflictHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.tlpConflictHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tlpConflictHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      this.tlpConflictHeader.Controls.Add(this.chkIncludeAllConflict, 2, 0);
      this.tlpConflictHeader.Controls.Add(this.pnConflictHeaderColorBox, 0, 0);
      this.tlpConflictHeader.Controls.Add(this.btnCollapseConflict, 1, 0);
      this.tlpConflictHeader.Controls.Add(this.btnTakeMine, 3, 0);
      this.tlpConflictHeader.Controls.Add(this.btnTakeTheirs, 4, 0);
      this.tlpConflictHeader.Controls.Add(this.btnMerge, 5, 0);
      this.tlpConflictHeader.Location = new System.Drawing.Point(0, 0);
      this.tlpConflictHeader.Margin = new System.Windows.Forms.Padding(0);
      this.tlpConflictHeader.Name = "tlpConflictHeader";
      this.tlpConflictHeader.RowCount = 1;
      this.tlpConflictHeader.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tlpConflictHeader.Size = new System.Drawing.Size(995, 36);
      this.tlpConflictHeader.TabIndex = 2;
      this.tlpConflictHeader.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnHeaderMouseUp);
      // 
      // chkIncludeAllConflict
      // 
      this.chkIncludeAllConflict.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.chkIncludeAllConflict.Location = new System.Drawing.Point(43, 8);
      this.chkIncludeAllConflict.Name = "chkIncludeAllConflict";
      this.chkIncludeAllConflict.Properties.AllowGrayed = true;
      this.chkIncludeAllConflict.Properties.AllowHtmlDraw = DevExpress.Utils.DefaultBoolean.True;
      this.chkIncludeAllConflict.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      this.chkIncludeAllConflict.Properties.Appearance.Options.UseFont = true;
      this.chkIncludeAllConflict.Properties.AutoWidth = true;
      this.chkIncludeAllConflict.Properties.Caption = "";
      this.chkIncludeAllConflict.Size = new System.Drawing.Size(19, 19);
      this.chkIncludeAllConflict.TabIndex = 1;
      this.chkIncludeAllConflict.InputKeyCheck += new System.EventHandler<System.Windows.Forms.PreviewKeyDownEventArgs>(this.OnIncludeAllInputKeyCheck);
      this.chkIncludeAllConflict.CheckStateChanged += new System.EventHandler(this.OnIncludeAllConflictChanged);
      this.chkIncludeAllConflict.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.OnIncludeAllPreviewKeyDown);
      // 
      // pnConflictHeaderColorBox
      // 
      this.pnConflictHeaderColorBox.Dock = System.Windows.Forms.DockStyle.Fill;
      this.pnConflictHeaderColorBox.Location = new System.Drawing.Point(0, 0);
      this.pnConflictHeaderColorBox.Margin = new System.Windows.Forms.Padding(0);
      this.pnConflictHeaderColorBox.Name = "pnConflictHeaderColorBox";
      this.pnConflictHeaderColorBox.Size = new System.Drawing.Size(8, 36);
      this.pnConflictHeaderColorBox.TabIndex = 0;
      // 
      // btnCollapseConflict
      // 
      this.btnCollapseConflict.AllowFocus = false;
      this.btnCollapseConflict.Anchor = System.Windows.Forms.AnchorStyles.None;
      this.btnCollapseConflict.Appearance.Options.UseFont = true;
      this.btnCollapseConflict.ButtonType = DevExpress.XtraEditors.CalcButtonType.Stop;
      this.btnCollapseConflict.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
      this.btnCollapseConflict.Kind = DevExpress.XtraEditors.Controls.ButtonPredefines.Minus;
      this.btnCollapseConflict.Location = new System.Drawing.Point(16, 10);
      this.btnCollapseConflict.Margin = new System.Windows.Forms.Padding(0);
      this.btnCollapseConflict.Name = "btnCollapseConflict";
      this.btnCollapseConflict.Pushed = false;
      this.btnCollapseConflict.Size = new System.Drawing.Size(16, 16);
      this.btnCollapseConflict.TabIndex = 0;
      this.btnCollapseConflict.TabStop = false;
      this.btnCollapseConflict.TextColor = System.Drawing.Color.Empty;
      this.btnCollapseConflict.Transparent = true;
      this.btnCollapseConflict.Click += new System.EventHandler(this.OnCollapseButtonClick);
      // 
      // btnTakeMine
      // 
      this.btnTakeMine.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.btnTakeMine.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleLeft;
      this.btnTakeMine.Location = new System.Drawing.Point(65, 6);
      this.btnTakeMine.Margin = new System.Windows.Forms.Padding(0, 0, 8, 0);
      this.btnTakeMine.Name = "btnTakeMine";
      this.btnTakeMine.Size = new System.Drawing.Size(80, 24);
      this.btnTakeMine.TabIndex = 2;
      this.btnTakeMine.Text = "Get &Local";
      this.btnTakeMine.Click += new System.EventHandler(this.OnTakeMineClick);
      // 
      // btnTakeTheirs
      // 
      this.btnTakeTheirs.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.btnTakeTheirs.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleLeft;
      this.btnTakeTheirs.Location = new System.Drawing.Point(153, 6);
      this.btnTakeTheirs.Margin = new System.Windows.Forms.Padding(0, 0, 8, 0);
      this.btnTakeTheirs.Name = "btnTakeTheirs";
      this.btnTakeTheirs.Size = new System.Drawing.Size(86, 24);
      this.btnTakeTheirs.TabIndex = 3;
      this.btnTakeTheirs.Text = "Get &Remote";
      this.btnTakeTheirs.Click += new System.EventHandler(this.OnTakeTheirsClick);
      // 
      // btnMerge
      // 
      this.btnMerge.AllowHtmlDraw = DevExpress.Utils.DefaultBoolean.False;
      this.btnMerge.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.btnMerge.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleLeft;
      this.btnMerge.Location = new System.Drawing.Point(247, 6);
      this.btnMerge.Margin = new System.Windows.Forms.Padding(0, 0, 8, 0);
      this.btnMerge.Name = "btnMerge";
      this.btnMerge.Size = new System.Drawing.Size(80, 24);
      this.btnMerge.TabIndex = 4;
      this.btnMerge.Text = "M&erge";
      this.btnMerge.Visible = false;
      // 
      // tlpGetLatest
      // 
      this.tlpGetLatest.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.tlpGetLatest.AutoSize = true;
      this.tlpGetLatest.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.tlpGetLatest.ColumnCount = 1;
      this.tlpGetLatest.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tlpGetLatest.Controls.Add(this.gridGetLatest, 0, 1);
      this.tlpGetLatest.Controls.Add(this.tlpGetLatestHeader, 0, 0);
      this.tlpGetLatest.Location = new System.Drawing.Point(0, 159);
      this.tlpGetLatest.Margin = new System.Windows.Forms.Padding(0);
      this.tlpGetLatest.Name = "tlpGetLatest";
      this.tlpGetLatest.RowCount = 2;
      this.tlpGetLatest.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tlpGetLatest.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tlpGetLatest.Size = new System.Drawing.Size(995, 170);
      this.tlpGetLatest.TabIndex = 3;
      this.tlpGetLatest.Visible = false;
      // 
      // gridGetLatest
      // 
      this.gridGetLatest.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.gridGetLatest.CurrentPageOffset = 0;
      this.gridGetLatest.EditImmediatelly = false;
      this.gridGetLatest.Location = new System.Drawing.Point(0, 36);
      this.gridGetLatest.MainView = this.gridViewGetLatest;
      this.gridGetLatest.Margin = new System.Windows.Forms.Padding(0);
      this.gridGetLatest.Name = "gridGetLatest";
      this.gridGetLatest.PopupMenu = this.popupMenuGetLatest;
      this.gridGetLatest.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryGetLatestType,
            this.repositoryGetLatestChangeType,
            this.repositoryGetLatestCheck});
      this.gridGetLatest.Size = new System.Drawing.Size(995, 134);
      this.gridGetLatest.TabIndex = 1;
      this.gridGetLatest.UseDisabledStatePainter = false;
      this.gridGetLatest.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewGetLatest});
      this.gridGetLatest.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.OnGetLatestGridMouseWheel);
      // 
      // gridViewGetLatest
      // 
      this.gridViewGetLatest.AllowEditorNullInput = false;
      this.gridViewGetLatest.AllowReorderingDuringCustomization = false;
      this.gridViewGetLatest.AlwaysShowHint = true;
      this.gridViewGetLatest.BestFitMaxColumnsCount = ((ushort)(0));
      this.gridViewGetLatest.BestFitMaxRowCount = -1;
      this.gridViewGetLatest.ColumnPanelRowHeight = 0;
      this.gridViewGetLatest.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colGetLatestCheck,
            this.colGetLatestType,
            this.colGetLatestName,
            this.colGetLatestChangeType,
            this.colGetLatestOwner});
      this.gridViewGetLatest.CustomizationHelpKeyword = "Devart.Shell.VisibleColumns";
      this.gridViewGetLatest.DoubleClickSupressesClick = false;
      this.gridViewGetLatest.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
      this.gridViewGetLatest.GridControl = this.gridGetLatest;
      this.gridViewGetLatest.GroupFormat = "[#image]{1} {2}";
      this.gridViewGetLatest.GroupRowHeight = 32;
      this.gridViewGetLatest.KeepSelection = false;
      this.gridViewGetLatest.Name = "gridViewGetLatest";
      this.gridViewGetLatest.OptionsCustomization.AllowColumnMoving = false;
      this.gridViewGetLatest.OptionsSelection.EnableAppearanceFocusedCell = false;
      this.gridViewGetLatest.OptionsSelection.UseIndicatorForSelection = false;
      this.gridViewGetLatest.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
      this.gridViewGetLatest.OptionsView.ShowGroupPanel = false;
      this.gridViewGetLatest.OptionsView.ShowIndicator = false;
      this.gridViewGetLatest.OptionsView.WaitAnimationOptions = DevExpress.XtraEditors.WaitAnimationOptions.Auto;
      this.gridViewGetLatest.RowHeight = 0;
      this.gridViewGetLatest.SimulateMultiCheck = true;
      this.gridViewGetLatest.UseGdiPlusPainter = false;
      this.gridViewGetLatest.BeforeGroupCheckToggle += new Devart.Shell.Controls.GroupCheckToggledEventHandler(this.OnGetLatestBeforeGroupCheckToggle);
      this.gridViewGetLatest.GroupCheckToggled += new Devart.Shell.Controls.GroupCheckToggledEventHandler(this.OnGetLatestGroupCheckToggled);
      this.gridViewGetLatest.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.OnFocusedRowChanged);
      this.gridViewGetLatest.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.OnGetLatestCellValueChanged);
      this.gridViewGetLatest.ColumnFilterChanged += new System.EventHandler(this.OnColumnFilterChanged);
      this.gridViewGetLatest.CustomColumnSort += new DevExpress.XtraGrid.Views.Base.CustomColumnSortEventHandler(this.OnCustomColumnSort);
      this.gridViewGetLatest.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.OnGridViewMouseWheel);
      this.gridViewGetLatest.GotFocus += new System.EventHandler(this.OnGridViewGotFocus);
      // 
      // colGetLatestCheck
      // 
      this.colGetLatestCheck.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
      this.colGetLatestCheck.ColumnEdit = this.repositoryGetLatestCheck;
      this.colGetLatestCheck.MaxWidth = 24;
      this.colGetLatestCheck.MinWidth = 24;
      this.colGetLatestCheck.Name = "colGetLatestCheck";
      this.colGetLatestCheck.OptionsColumn.AllowSize = false;
      this.colGetLatestCheck.OptionsColumn.ShowCaption = false;
      this.colGetLatestCheck.Visible = true;
      this.colGetLatestCheck.VisibleIndex = 0;
      this.colGetLatestCheck.Width = 24;
      // 
      // repositoryGetLatestCheck
      // 
      this.repositoryGetLatestCheck.AutoHeight = false;
      this.repositoryGetLatestCheck.Caption = "Check";
      this.repositoryGetLatestCheck.Name = "repositoryGetLatestCheck";
      this.repositoryGetLatestCheck.EditValueChanged += new System.EventHandler(this.OnCheckEditValueChanged);
      // 
      // colGetLatestType
      // 
      this.colGetLatestType.ColumnEdit = this.repositoryGetLatestType;
      this.colGetLatestType.Name = "colGetLatestType";
      this.colGetLatestType.OptionsColumn.AllowEdit = false;
      this.colGetLatestType.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
      this.colGetLatestType.Visible = true;
      this.colGetLatestType.VisibleIndex = 2;
      this.colGetLatestType.Width = 128;
      // 
      // repositoryGetLatestType
      // 
      this.repositoryGetLatestType.AutoHeight = false;
      this.repositoryGetLatestType.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
      this.repositoryGetLatestType.Items.AddRange(new DevExpress.XtraEditors.Controls.ImageComboBoxItem[] {
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Table", "Table", 20)});
      this.repositoryGetLatestType.Name = "repositoryGetLatestType";
      // 
      // colGetLatestName
      // 
      this.colGetLatestName.Caption = "Name";
      this.colGetLatestName.Name = "colGetLatestName";
      this.colGetLatestName.OptionsColumn.AllowEdit = false;
      this.colGetLatestName.Visible = true;
      this.colGetLatestName.VisibleIndex = 3;
      this.colGetLatestName.Width = 655;
      // 
      // colGetLatestChangeType
      // 
      this.colGetLatestChangeType.ColumnEdit = this.repositoryGetLatestChangeType;
      this.colGetLatestChangeType.Name = "colGetLatestChangeType";
      this.colGetLatestChangeType.OptionsColumn.AllowEdit = false;
      this.colGetLatestChangeType.Visible = true;
      this.colGetLatestChangeType.VisibleIndex = 1;
      this.colGetLatestChangeType.Width = 101;
      // 
      // repositoryGetLatestChangeType
      // 
      this.repositoryGetLatestChangeType.AutoHeight = false;
      this.repositoryGetLatestChangeType.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
      this.repositoryGetLatestChangeType.Name = "repositoryGetLatestChangeType";
      // 
      // colGetLatestOwner
      // 
      this.colGetLatestOwner.Caption = "Owner";
      this.colGetLatestOwner.Name = "colGetLatestOwner";
      this.colGetLatestOwner.OptionsColumn.AllowEdit = false;
      this.colGetLatestOwner.Visible = true;
      this.colGetLatestOwner.VisibleIndex = 4;
      // 
      // popupMenuGetLatest
      // 
      this.popupMenuGetLatest.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemHistory),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemRefresh, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemSettings),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemCollapseAll, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemExpandAll)});
      this.popupMenuGetLatest.Manager = this.barManager;
      this.popupMenuGetLatest.Name = "popupMenuGetLatest";
      // 
      // tlpGetLatestHeader
      // 
      this.tlpGetLatestHeader.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.tlpGetLatestHeader.AutoSize = true;
      this.tlpGetLatestHeader.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.tlpGetLatestHeader.ColumnCount = 4;
      this.tlpGetLatestHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 8F));
      this.tlpGetLatestHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 32F));
      this.tlpGetLatestHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.tlpGetLatestHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tlpGetLatestHeader.Controls.Add(this.chkIncludeAllGetLatest, 2, 0);
      this.tlpGetLatestHeader.Controls.Add(this.pnGetLatestHeaderColorBox, 0, 0);
      this.tlpGetLatestHeader.Controls.Add(this.btnCollapseGetLatest, 1, 0);
      this.tlpGetLatestHeader.Controls.Add(this.btnGetLatest, 3, 0);
      this.tlpGetLatestHeader.Location = new System.Drawing.Point(0, 0);
      this.tlpGetLatestHeader.Margin = new System.Windows.Forms.Padding(0);
      this.tlpGetLatestHeader.Name = "tlpGetLatestHeader";
      this.tlpGetLatestHeader.RowCount = 1;
      this.tlpGetLatestHeader.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tlpGetLatestHeader.Size = new System.Drawing.Size(995, 36);
      this.tlpGetLatestHeader.TabIndex = 2;
      this.tlpGetLatestHeader.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnHeaderMouseUp);
      // 
      // chkIncludeAllGetLatest
      // 
      this.chkIncludeAllGetLatest.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.chkIncludeAllGetLatest.Location = new System.Drawing.Point(43, 8);
      this.chkIncludeAllGetLatest.Name = "chkIncludeAllGetLatest";
      this.chkIncludeAllGetLatest.Properties.AllowGrayed = true;
      this.chkIncludeAllGetLatest.Properties.AllowHtmlDraw = DevExpress.Utils.DefaultBoolean.True;
      this.chkIncludeAllGetLatest.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      this.chkIncludeAllGetLatest.Properties.Appearance.Options.UseFont = true;
      this.chkIncludeAllGetLatest.Properties.AutoWidth = true;
      this.chkIncludeAllGetLatest.Properties.Caption = "";
      this.chkIncludeAllGetLatest.Size = new System.Drawing.Size(19, 19);
      this.chkIncludeAllGetLatest.TabIndex = 6;
      this.chkIncludeAllGetLatest.InputKeyCheck += new System.EventHandler<System.Windows.Forms.PreviewKeyDownEventArgs>(this.OnIncludeAllInputKeyCheck);
      this.chkIncludeAllGetLatest.CheckStateChanged += new System.EventHandler(this.OnIncludeAllGetLatestChanged);
      this.chkIncludeAllGetLatest.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.OnIncludeAllPreviewKeyDown);
      // 
      // pnGetLatestHeaderColorBox
      // 
      this.pnGetLatestHeaderColorBox.Dock = System.Windows.Forms.DockStyle.Fill;
      this.pnGetLatestHeaderColorBox.Location = new System.Drawing.Point(0, 0);
      this.pnGetLatestHeaderColorBox.Margin = new System.Windows.Forms.Padding(0);
      this.pnGetLatestHeaderColorBox.Name = "pnGetLatestHeaderColorBox";
      this.pnGetLatestHeaderColorBox.Size = new System.Drawing.Size(8, 36);
      this.pnGetLatestHeaderColorBox.TabIndex = 17;
      // 
      // btnCollapseGetLatest
      // 
      this.btnCollapseGetLatest.AllowFocus = false;
      this.btnCollapseGetLatest.Anchor = System.Windows.Forms.AnchorStyles.None;
      this.btnCollapseGetLatest.Appearance.Options.UseFont = true;
      this.btnCollapseGetLatest.ButtonType = DevExpress.XtraEditors.CalcButtonType.Stop;
      this.btnCollapseGetLatest.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
      this.btnCollapseGetLatest.Kind = DevExpress.XtraEditors.Controls.ButtonPredefines.Minus;
      this.btnCollapseGetLatest.Location = new System.Drawing.Point(16, 10);
      this.btnCollapseGetLatest.Margin = new System.Windows.Forms.Padding(0);
      this.btnCollapseGetLatest.Name = "btnCollapseGetLatest";
      this.btnCollapseGetLatest.Pushed = false;
      this.btnCollapseGetLatest.Size = new System.Drawing.Size(16, 16);
      this.btnCollapseGetLatest.TabIndex = 0;
      this.btnCollapseGetLatest.TabStop = false;
      this.btnCollapseGetLatest.TextColor = System.Drawing.Color.Empty;
      this.btnCollapseGetLatest.Transparent = true;
      this.btnCollapseGetLatest.Click += new System.EventHandler(this.OnCollapseButtonClick);
      // 
      // btnGetLatest
      // 
      this.btnGetLatest.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.btnGetLatest.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleLeft;
      this.btnGetLatest.Location = new System.Drawing.Point(65, 6);
      this.btnGetLatest.Margin = new System.Windows.Forms.Padding(0, 0, 8, 0);
      this.btnGetLatest.Name = "btnGetLatest";
      this.btnGetLatest.Size = new System.Drawing.Size(80, 24);
      this.btnGetLatest.TabIndex = 7;
      this.btnGetLatest.Text = "&Get Latest";
      this.btnGetLatest.Click += new System.EventHandler(this.OnGetLatestClick);
      // 
      // tlpCommit
      // 
      this.tlpCommit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.tlpCommit.AutoSize = true;
      this.tlpCommit.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.tlpCommit.ColumnCount = 1;
      this.tlpCommit.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tlpCommit.Controls.Add(this.gridCommit, 0, 1);
      this.tlpCommit.Controls.Add(this.tlpCommitHeader, 0, 0);
      this.tlpCommit.Location = new System.Drawing.Point(0, 329);
      this.tlpCommit.Margin = new System.Windows.Forms.Padding(0);
      this.tlpCommit.Name = "tlpCommit";
      this.tlpCommit.RowCount = 2;
      this.tlpCommit.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tlpCommit.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tlpCommit.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      this.tlpCommit.Size = new System.Drawing.Size(995, 161);
      this.tlpCommit.TabIndex = 2;
      this.tlpCommit.Visible = false;
      // 
      // gridCommit
      // 
      this.tlpCommit.SetColumnSpan(this.gridCommit, 2);
      this.gridCommit.CurrentPageOffset = 0;
      this.gridCommit.Dock = System.Windows.Forms.DockStyle.Fill;
      this.gridCommit.EditImmediatelly = false;
      this.gridCommit.Location = new System.Drawing.Point(0, 36);
      this.gridCommit.MainView = this.gridViewCommit;
      this.gridCommit.Margin = new System.Windows.Forms.Padding(0);
      this.gridCommit.Name = "gridCommit";
      this.gridCommit.PopupMenu = this.popupMenuCommit;
      this.gridCommit.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryCommitType,
            this.repositoryCommitChangeType,
            this.repositoryCommitCheckEdit});
      this.gridCommit.Size = new System.Drawing.Size(995, 125);
      this.gridCommit.TabIndex = 17;
      this.gridCommit.UseDisabledStatePainter = false;
      this.gridCommit.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewCommit});
      this.gridCommit.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.OnCommitGridMouseWheel);
      // 
      // gridViewCommit
      // 
      this.gridViewCommit.AllowEditorNullInput = false;
      this.gridViewCommit.AllowReorderingDuringCustomization = false;
      this.gridViewCommit.AlwaysShowHint = true;
      this.gridViewCommit.BestFitMaxColumnsCount = ((ushort)(0));
      this.gridViewCommit.BestFitMaxRowCount = -1;
      this.gridViewCommit.ColumnPanelRowHeight = 20;
      this.gridViewCommit.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colCommitType,
            this.colCommitName,
            this.colCommitCheck,
            this.colCommitChangeType,
            this.colCommitOwner});
      this.gridViewCommit.CustomizationHelpKeyword = "Devart.Shell.VisibleColumns";
      this.gridViewCommit.DoubleClickSupressesClick = false;
      this.gridViewCommit.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
      this.gridViewCommit.GridControl = this.gridCommit;
      this.gridViewCommit.GroupFormat = "[#image]{1} {2}";
      this.gridViewCommit.GroupRowHeight = 32;
      this.gridViewCommit.KeepSelection = false;
      this.gridViewCommit.Name = "gridViewCommit";
      this.gridViewCommit.OptionsCustomization.AllowColumnMoving = false;
      this.gridViewCommit.OptionsSelection.EnableAppearanceFocusedCell = false;
      this.gridViewCommit.OptionsSelection.UseIndicatorForSelection = false;
      this.gridViewCommit.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
      this.gridViewCommit.OptionsView.ShowGroupPanel = false;
      this.gridViewCommit.OptionsView.ShowIndicator = false;
      this.gridViewCommit.OptionsView.WaitAnimationOptions = DevExpress.XtraEditors.WaitAnimationOptions.Auto;
      this.gridViewCommit.RowHeight = 20;
      this.gridViewCommit.SimulateMultiCheck = true;
      this.gridViewCommit.UseGdiPlusPainter = false;
      this.gridViewCommit.BeforeGroupCheckToggle += new Devart.Shell.Controls.GroupCheckToggledEventHandler(this.OnCommitBeforeGroupCheckToggle);
      this.gridViewCommit.GroupCheckToggled += new Devart.Shell.Controls.GroupCheckToggledEventHandler(this.OnCommitGroupCheckToggled);
      this.gridViewCommit.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.OnFocusedRowChanged);
      this.gridViewCommit.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.OnCommitCellValueChanged);
      this.gridViewCommit.ColumnFilterChanged += new System.EventHandler(this.OnColumnFilterChanged);
      this.gridViewCommit.CustomColumnSort += new DevExpress.XtraGrid.Views.Base.CustomColumnSortEventHandler(this.OnCustomColumnSort);
      this.gridViewCommit.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.OnGridViewMouseWheel);
      this.gridViewCommit.GotFocus += new System.EventHandler(this.OnGridViewGotFocus);
      // 
      // colCommitType
      // 
      this.colCommitType.ColumnEdit = this.repositoryCommitType;
      this.colCommitType.FieldName = "Type";
      this.colCommitType.Name = "colCommitType";
      this.colCommitType.OptionsColumn.AllowEdit = false;
      this.colCommitType.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
      this.colCommitType.Visible = true;
      this.colCommitType.VisibleIndex = 2;
      this.colCommitType.Width = 122;
      // 
      // repositoryCommitType
      // 
      this.repositoryCommitType.AutoHeight = false;
      this.repositoryCommitType.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
      this.repositoryCommitType.Name = "repositoryCommitType";
      // 
      // colCommitName
      // 
      this.colCommitName.Caption = "Name";
      this.colCommitName.FieldName = "DbObject";
      this.colCommitName.Name = "colCommitName";
      this.colCommitName.OptionsColumn.AllowEdit = false;
      this.colCommitName.Visible = true;
      this.colCommitName.VisibleIndex = 3;
      this.colCommitName.Width = 645;
      // 
      // colCommitCheck
      // 
      this.colCommitCheck.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
      this.colCommitCheck.ColumnEdit = this.repositoryCommitCheckEdit;
      this.colCommitCheck.FieldName = "Checked";
      this.colCommitCheck.MaxWidth = 24;
      this.colCommitCheck.MinWidth = 24;
      this.colCommitCheck.Name = "colCommitCheck";
      this.colCommitCheck.OptionsColumn.AllowSize = false;
      this.colCommitCheck.OptionsColumn.ShowCaption = false;
      this.colCommitCheck.Visible = true;
      this.colCommitCheck.VisibleIndex = 0;
      this.colCommitCheck.Width = 24;
      // 
      // repositoryCommitCheckEdit
      // 
      this.repositoryCommitCheckEdit.AutoHeight = false;
      this.repositoryCommitCheckEdit.Caption = "Check";
      this.repositoryCommitCheckEdit.Name = "repositoryCommitCheckEdit";
      this.repositoryCommitCheckEdit.EditValueChanged += new System.EventHandler(this.OnCheckEditValueChanged);
      // 
      // colCommitChangeType
      // 
      this.colCommitChangeType.ColumnEdit = this.repositoryCommitChangeType;
      this.colCommitChangeType.FieldName = "ChangeType";
      this.colCommitChangeType.Name = "colCommitChangeType";
      this.colCommitChangeType.OptionsColumn.AllowEdit = false;
      this.colCommitChangeType.Visible = true;
      this.colCommitChangeType.VisibleIndex = 1;
      this.colCommitChangeType.Width = 104;
      // 
      // repositoryCommitChangeType
      // 
      this.repositoryCommitChangeType.AutoHeight = false;
      this.repositoryCommitChangeType.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
      this.repositoryCommitChangeType.Name = "repositoryCommitChangeType";
      // 
      // colCommitOwner
      // 
      this.colCommitOwner.Caption = "Owner";
      this.colCommitOwner.Name = "colCommitOwner";
      this.colCommitOwner.OptionsColumn.AllowEdit = false;
      this.colCommitOwner.Visible = true;
      this.colCommitOwner.VisibleIndex = 4;
      // 
      // popupMenuCommit
      // 
      this.popupMenuCommit.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemHistory),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemRefresh, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemSettings),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemCollapseAll, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemExpandAll)});
      this.popupMenuCommit.Manager = this.barManager;
      this.popupMenuCommit.Name = "popupMenuCommit";
      // 
      // tlpCommitHeader
      // 
      this.tlpCommitHeader.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.tlpCommitHeader.AutoSize = true;
      this.tlpCommitHeader.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.tlpCommitHeader.ColumnCount = 7;
      this.tlpCommitHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 8F));
      this.tlpCommitHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 32F));
      this.tlpCommitHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.tlpCommitHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.tlpCommitHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.tlpCommitHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.tlpCommitHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tlpCommitHeader.Controls.Add(this.btnUndo, 6, 0);
      this.tlpCommitHeader.Controls.Add(this.chkIncludeAllCommit, 2, 0);
      this.tlpCommitHeader.Controls.Add(this.pnCommitHeaderColorBox, 0, 0);
      this.tlpCommitHeader.Controls.Add(this.btnCollapseCommit, 1, 0);
      this.tlpCommitHeader.Controls.Add(this.btnAssociateTask, 4, 0);
      this.tlpCommitHeader.Controls.Add(this.btnCommit, 5, 0);
      this.tlpCommitHeader.Controls.Add(this.edComment, 3, 0);
      this.tlpCommitHeader.Location = new System.Drawing.Point(0, 0);
      this.tlpCommitHeader.Margin = new System.Windows.Forms.Padding(0);
      this.tlpCommitHeader.Name = "tlpCommitHeader";
      this.tlpCommitHeader.RowCount = 1;
      this.tlpCommitHeader.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tlpCommitHeader.Size = new System.Drawing.Size(995, 36);
      this.tlpCommitHeader.TabIndex = 2;
      this.tlpCommitHeader.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnHeaderMouseUp);
      // 
      // btnUndo
      // 
      this.btnUndo.DropDownArrowStyle = DevExpress.XtraEditors.DropDownArrowStyle.Show;
      this.btnUndo.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleLeft;
      this.btnUndo.Location = new System.Drawing.Point(709, 6);
      this.btnUndo.Margin = new System.Windows.Forms.Padding(0, 6, 8, 6);
      this.btnUndo.Name = "btnUndo";
      this.btnUndo.Size = new System.Drawing.Size(80, 24);
      this.btnUndo.TabIndex = 17;
      this.btnUndo.Text = "&Undo";
      this.btnUndo.Click += new System.EventHandler(this.OnUndoClick);
      // 
      // chkIncludeAllCommit
      // 
      this.chkIncludeAllCommit.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.chkIncludeAllCommit.Location = new System.Drawing.Point(43, 8);
      this.chkIncludeAllCommit.Name = "chkIncludeAllCommit";
      this.chkIncludeAllCommit.Properties.AllowGrayed = true;
      this.chkIncludeAllCommit.Properties.AllowHtmlDraw = DevExpress.Utils.DefaultBoolean.True;
      this.chkIncludeAllCommit.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      this.chkIncludeAllCommit.Properties.Appearance.Options.UseFont = true;
      this.chkIncludeAllCommit.Properties.AutoWidth = true;
      this.chkIncludeAllCommit.Properties.Caption = "";
      this.chkIncludeAllCommit.Size = new System.Drawing.Size(19, 19);
      this.chkIncludeAllCommit.TabIndex = 8;
      this.chkIncludeAllCommit.InputKeyCheck += new System.EventHandler<System.Windows.Forms.PreviewKeyDownEventArgs>(this.OnIncludeAllInputKeyCheck);
      this.chkIncludeAllCommit.CheckStateChanged += new System.EventHandler(this.OnIncludeAllCommitChanged);
      this.chkIncludeAllCommit.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.OnIncludeAllPreviewKeyDown);
      // 
      // pnCommitHeaderColorBox
      // 
      this.pnCommitHeaderColorBox.Dock = System.Windows.Forms.DockStyle.Fill;
      this.pnCommitHeaderColorBox.Location = new System.Drawing.Point(0, 0);
      this.pnCommitHeaderColorBox.Margin = new System.Windows.Forms.Padding(0);
      this.pnCommitHeaderColorBox.Name = "pnCommitHeaderColorBox";
      this.pnCommitHeaderColorBox.Size = new System.Drawing.Size(8, 36);
      this.pnCommitHeaderColorBox.TabIndex = 16;
      // 
      // btnCollapseCommit
      // 
      this.btnCollapseCommit.AllowFocus = false;
      this.btnCollapseCommit.Anchor = System.Windows.Forms.AnchorStyles.None;
      this.btnCollapseCommit.Appearance.Options.UseFont = true;
      this.btnCollapseCommit.ButtonType = DevExpress.XtraEditors.CalcButtonType.Stop;
      this.btnCollapseCommit.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
      this.btnCollapseCommit.Kind = DevExpress.XtraEditors.Controls.ButtonPredefines.Minus;
      this.btnCollapseCommit.Location = new System.Drawing.Point(16, 10);
      this.btnCollapseCommit.Margin = new System.Windows.Forms.Padding(0);
      this.btnCollapseCommit.Name = "btnCollapseCommit";
      this.btnCollapseCommit.Pushed = false;
      this.btnCollapseCommit.Size = new System.Drawing.Size(16, 16);
      this.btnCollapseCommit.TabIndex = 0;
      this.btnCollapseCommit.TabStop = false;
      this.btnCollapseCommit.TextColor = System.Drawing.Color.Empty;
      this.btnCollapseCommit.Transparent = true;
      this.btnCollapseCommit.Click += new System.EventHandler(this.OnCollapseButtonClick);
      // 
      // btnAssociateTask
      // 
      this.btnAssociateTask.DropDownArrowStyle = DevExpress.XtraEditors.DropDownArrowStyle.Hide;
      this.btnAssociateTask.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleLeft;
      this.btnAssociateTask.Location = new System.Drawing.Point(473, 6);
      this.btnAssociateTask.Margin = new System.Windows.Forms.Padding(8, 6, 0, 6);
      this.btnAssociateTask.Name = "btnAssociateTask";
      this.btnAssociateTask.Size = new System.Drawing.Size(140, 24);
      this.btnAssociateTask.TabIndex = 16;
      this.btnAssociateTask.Text = "&Associate with Work Items";
      // 
      // btnCommit
      // 
      this.btnCommit.DropDownArrowStyle = DevExpress.XtraEditors.DropDownArrowStyle.Show;
      this.btnCommit.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleLeft;
      this.btnCommit.Location = new System.Drawing.Point(621, 6);
      this.btnCommit.Margin = new System.Windows.Forms.Padding(8, 6, 8, 6);
      this.btnCommit.Name = "btnCommit";
      this.btnCommit.Size = new System.Drawing.Size(80, 24);
      this.btnCommit.TabIndex = 16;
      this.btnCommit.Text = "&Commit";
      this.btnCommit.Click += new System.EventHandler(this.OnCommitClick);
      // 
      // edComment
      // 
      this.edComment.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.edComment.Location = new System.Drawing.Point(65, 6);
      this.edComment.Margin = new System.Windows.Forms.Padding(0, 6, 0, 6);
      this.edComment.MinimumSize = new System.Drawing.Size(0, 24);
      this.edComment.Name = "edComment";
      this.edComment.Properties.NullValuePromptShowForEmptyValue = true;
      this.edComment.Properties.ScrollBars = System.Windows.Forms.ScrollBars.None;
      this.edComment.Size = new System.Drawing.Size(400, 24);
      this.edComment.TabIndex = 15;
      this.edComment.Paint += new System.Windows.Forms.PaintEventHandler(this.OnCommentPaint);
      this.edComment.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnCommentMouseDown);
      this.edComment.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnCommentMouseMove);
      this.edComment.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnCommentMouseUp);
      // 
      // compareHost
      // 
      this.compareHost.Dock = System.Windows.Forms.DockStyle.Fill;
      this.compareHost.Location = new System.Drawing.Point(0, 0);
      this.compareHost.Name = "compareHost";
      this.compareHost.Size = new System.Drawing.Size(995, 209);
      this.compareHost.TabIndex = 0;
      // 
      // popupMenuGridHeader
      // 
      this.popupMenuGridHeader.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemRefresh),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemSettings),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemCollapseAll, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemExpandAll)});
      this.popupMenuGridHeader.Manager = this.barManager;
      this.popupMenuGridHeader.Name = "popupMenuGridHeader";
      // 
      // tlpMessage
      // 
      this.tlpMessage.ColumnCount = 1;
      this.tlpMessage.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.tlpMessage.Controls.Add(this.lbNoObjects, 0, 0);
      this.tlpMessage.Controls.Add(this.lbSendErrors, 0, 1);
      this.tlpMessage.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tlpMessage.Margin = new System.Windows.Forms.Padding(8);
      this.tlpMessage.Name = "tlpMessage";
      this.tlpMessage.RowCount = 2;
      this.tlpMessage.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
      this.tlpMessage.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
      this.tlpMessage.Visible = false;
      // 
      // lbNoObjects
      // 
      this.lbNoObjects.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
      this.lbNoObjects.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Bottom;
      this.lbNoObjects.Appearance.Options.UseTextOptions = true;
      this.lbNoObjects.AllowHtmlString = true;
      this.lbNoObjects.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
      this.lbNoObjects.Dock = System.Windows.Forms.DockStyle.Fill;
      this.lbNoObjects.Name = "lbNoObjects";
      this.lbNoObjects.TabIndex = 1;
      this.lbNoObjects.Text = "There are no changes in objects. Click <href>Refresh</href> to update view.";
      this.lbNoObjects.HyperlinkClick += new DevExpress.Utils.HyperlinkClickEventHandler(this.OnNoObjectsHyperlinkClick);
      // 
      // lbSendErrors
      // 
      this.lbSendErrors.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
      this.lbSendErrors.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
      this.lbSendErrors.Appearance.Options.UseTextOptions = true;
      this.lbSendErrors.AllowHtmlString = true;
      this.lbSendErrors.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
      this.lbSendErrors.Dock = System.Windows.Forms.DockStyle.Fill;
      this.lbSendErrors.Margin = new System.Windows.Forms.Padding(0, 8, 0, 0);
      this.lbSendErrors.Name = "lbSendErrors";
      this.lbSendErrors.TabIndex = 2;
      this.lbSendErrors.Text = "To investigate the problem, <href>please send the files</href> to Devart.";
      this.lbSendErrors.HyperlinkClick += new DevExpress.Utils.HyperlinkClickEventHandler(this.OnSendErrorsHyperlinkClick);
      // 
      // ActivityView
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.tlpMessage);
      this.Controls.Add(this.splitContainer);
      this.Controls.Add(this.barDockControlLeft);
      this.Controls.Add(this.barDockControlRight);
      this.Controls.Add(this.barDockControlBottom);
      this.Controls.Add(this.barDockControlTop);
      this.Name = "ActivityView";
      this.Size = new System.Drawing.Size(995, 783);
      ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
      this.splitContainer.ResumeLayout(false);
      this.scrollableControl.ResumeLayout(false);
      this.scrollableControl.PerformLayout();
      this.tlpContent.ResumeLayout(false);
      this.tlpContent.PerformLayout();
      this.tlpConflict.ResumeLayout(false);
      this.tlpConflict.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.gridConflict)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.gridViewConflict)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryConflictCheck)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryConflictChangeType)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryConflictType)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.popupMenuConflict)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
      this.tlpConflictHeader.ResumeLayout(false);
      this.tlpConflictHeader.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.chkIncludeAllConflict.Properties)).EndInit();
      this.tlpGetLatest.ResumeLayout(false);
      this.tlpGetLatest.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.gridGetLatest)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.gridViewGetLatest)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryGetLatestCheck)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryGetLatestType)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryGetLatestChangeType)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.popupMenuGetLatest)).EndInit();
      this.tlpGetLatestHeader.ResumeLayout(false);
      this.tlpGetLatestHeader.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.chkIncludeAllGetLatest.Properties)).EndInit();
      this.tlpCommit.ResumeLayout(false);
      this.tlpCommit.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.gridCommit)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.gridViewCommit)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryCommitType)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryCommitCheckEdit)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryCommitChangeType)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.popupMenuCommit)).EndInit();
      this.tlpCommitHeader.ResumeLayout(false);
      this.tlpCommitHeader.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.chkIncludeAllCommit.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.edComment.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.popupMenuGridHeader)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    /// <summary>
    /// Replaces the literal captions and texts from InitializeComponent with resource strings. The
    /// change-type and type captions for the get-latest and commit grids are not set here; the
    /// constructor copies them from the conflict columns afterwards.
    /// </summary>
    private void ApplyResources()
    {
      colConflictType.Caption = SourceControlRes.ActivityView_colConflictType_Caption;
      colConflictName.Caption = SourceControlRes.ActivityView_colConflictName_Caption;
      colGetLatestName.Caption = SourceControlRes.ActivityView_colGetLatestName_Caption;
      btnGetLatest.Text = SourceControlRes.ActivityView_btnGetLatest_Text;
      colCommitName.Caption = SourceControlRes.ActivityView_colCommitName_Caption;
      btnCommit.Text = SourceControlRes.ActivityView_btnCommit_Text;
      repositoryConflictCheck.Caption = SourceControlRes.ActivityView_repositoryConflictCheck_Caption;
      repositoryGetLatestCheck.Caption = SourceControlRes.ActivityView_repositoryGetLatestCheck_Caption;
      repositoryCommitCheckEdit.Caption = SourceControlRes.ActivityView_repositoryCommitCheckEdit_Caption;
      btnTakeMine.Text = SourceControlRes.ActivityView_btnTakeMine_Text;
      btnTakeTheirs.Text = SourceControlRes.ActivityView_btnTakeTheirs_Text;
      btnMerge.Text = SourceControlRes.ActivityView_btnMerge_Text;
      colCommitOwner.Caption = SourceControlRes.ActivityView_colCommitOwner_Caption;
      colGetLatestOwner.Caption = SourceControlRes.ActivityView_colGetLatestOwner_Caption;
      colConflictOwner.Caption = SourceControlRes.ActivityView_colConflictOwner_Caption;
      colConflictChangeType.Caption = SourceControlRes.ActivityView_colConflictChangeType_Caption;
      // Sets the same no-objects text that UpdateMessageVisibility uses when the last result was
      // neither cancelled nor failed.
      lbNoObjects.Text = SourceControlRes.ActivityView_lbNoObjects_Text;
      barButtonItemHistory.Caption = SourceControlRes.ActivityView_barButtonItemHistory_Caption;
      barButtonItemRefresh.Caption = SourceControlRes.ActivityView_barButtonItemRefresh_Caption;
      barButtonItemSettings.Caption = SourceControlRes.ActivityView_barButtonItemSettings_Caption;
      barButtonItemCollapseAll.Caption = SourceControlRes.ActivityView_barButtonItemCollapseAll_Caption;
      barButtonItemExpandAll.Caption = SourceControlRes.ActivityView_barButtonItemExpandAll_Caption;
      btnUndo.Text = SourceControlRes.ActivityView_btnUndo_Text;
      btnAssociateTask.Text = SourceControlRes.ActivityView_btnAssociateTask_Text;
      lbSendErrors.Text = SourceControlRes.ActivityView_lbSendErrors_Text;
    }

  }
}
