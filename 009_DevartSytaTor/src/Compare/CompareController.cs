/*
 * Lays out and paints a data-comparison grid: a block of fixed key and internal columns comes
 * first, then pairs of source and target value columns, each pair preceded by a narrow stub
 * column, with cells, headers and footers drawn to show where the two sides differ. The
 * constructor calls Init, which attaches handlers to the grid and view. Real setup starts when the
 * grid's data source changes: OnDataSourceChanged caches the virtual data source, InitializeView
 * tags, pairs and arranges the columns, and then the direction and footer summaries are applied.
 * The drawing handlers read each row's status column and its hidden array of per-pair difference
 * flags, and each data column's Tag links it to its pair. Dispose detaches the handlers Init
 * attached.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Devart.Data.VirtualDataSource;
using DevExpress.Data;
using DevExpress.Skins;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Text;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using Devart.SytaTor.Compare.UI.DataComparison;
using Devart.SytaTor.Compare.UI.DataComparison.Controllers;
using Devart.SytaTor.DataEditor.XtraGrid.Views.Grid;
using Devart.Shell;
using Devart.SytaTor.Interfaces.Data.Controls;
using Devart.Shell.Common;
using Devart.SytaTor;
using Devart.Shell.Controls;
using Devart.Shell.Core.Interfaces.Services.Command;
using Devart.SytaTor.DbObjects;
using Devart.Windows.Forms.XtraGrid.Views.Grid;

namespace Devart.SytaTor.Compare
{
    /// <summary>
    /// Attaches to a grid control and view it is given rather than creating them. It holds the row
    /// state the grid is limited to, and exposes navigation, column hiding and direction changes to
    /// the results control that owns the grid.
    /// </summary>
    public class CompareController : IDisposable
    {
        /// <summary>
        /// Caption that marks the narrow stub columns inserted before each pair. Stub columns are
        /// recognised only by comparing Caption with this value, so a data column carrying it would
        /// be skipped as a stub.
        /// </summary>
        public const string StubConst = "90bdf650-6bb8-425d-9e61-b5f89825b137";
        /// <summary>
        /// Field name of the include-in-script checkbox column; it is the only column left
        /// editable.
        /// </summary>
        private const string UpdateColumn = "{5A187EF9-D2FB-4B56-863A-C23A24D086AA}";
        /// <summary>
        /// Field name of the hidden column whose cell holds, per row, either DBNull or a bool array
        /// with one flag per column pair telling whether that pair differs.
        /// </summary>
        private const string OriginalValue = "{5A187EF9-D2FB-4B56-863A-C23A24D086BB}";
        /// <summary>
        /// Field name of the row status column; its values are cast to ComparisonState throughout
        /// the drawing and navigation code.
        /// </summary>
        private const string StatusColumn = "{44BA8083-BA0C-42AA-98AD-7EB9EB0D97F8}";
        /// <summary>
        /// Option group and key of the user setting that holds the colours and font style for
        /// differing cells; HandleOptionsChanged reacts only to this group.
        /// </summary>
        private const string DataComparisonOptionGroup = "DataComparisonCommon";
        private const string DiffValueCellOption = "CompareDiffValueCell";
        /// <summary>
        /// Rows shown by this grid. All and Different get footer summaries and unmodified-column
        /// hiding, while Source and Target can hide the empty side of each pair.
        /// </summary>
        private readonly ComparisonState gridComparisonState;
        /// <summary>
        /// When true, ChangeDirection ignores its argument, so direction keeps the value true set
        /// in Init.
        /// </summary>
        private readonly bool SuppressDirection;
        private Color diffBackColor;
        private Color diffForeColor;
        private RepositoryItemImageComboBox rcmbStatus;
        private Color acceptedBackColor;
        private Color rejectedBackColor;
        private FontStyle diffFontStyle;
        private Color noDataBackColor;
        private Color noDataForeColor;
        /// <summary>
        /// Columns hidden by the last unmodified-column pass (stub, source and target of each
        /// unchanged pair), kept so that exactly those columns can be shown again.
        /// </summary>
        private List<GridColumn> previousFixedColumns;
        /// <summary>
        /// Image index set in InitializeView on the visible key columns of the fixed block.
        /// </summary>
        private int imageUserNamereg;
        private Color nullValueColor;
        private IOptionService optionService;
        /// <summary>
        /// True draws the source-to-target decoration, false the reverse, and null suppresses
        /// header decoration; IsSourceColumn and IndexOfColumn treat null like true.
        /// </summary>
        private bool? direction;
        /// <summary>
        /// Number of stub columns inserted by the current InitializeView run; each insert position
        /// is shifted by it.
        /// </summary>
        private int stubCount;
        /// <summary>
        /// Column whose header arrow is painted in the hot colour because the header of its partner
        /// source column is under the mouse.
        /// </summary>
        private GridColumn dragEnterColumn;
        /// <summary>
        /// Supplies the status icons for the status combo editor; disposed in Dispose.
        /// </summary>
        private readonly ImagesProvider imageProvider = new ImagesProvider(new Size(24, 16));
        /// <summary>
        /// Null until the grid first gets a non-null data source; HasData tests it, and its
        /// FixedColumnsCount tells how many leading columns form the key and internal block.
        /// </summary>
        private VirtualDataSource virtualDataSource;
        /// <summary>
        /// Handle returned by the style-service subscription; disposing it removes the StyleChanged
        /// handler.
        /// </summary>
        private IDisposable windowSubscription;
        protected readonly DataComparisonResultsControl comparisonResultsControl;
        protected readonly CompareGridControl grid;
        protected readonly CompareGridView view;
        protected RepositoryItemCheckEdit chkUpdateColumn;
        protected IIocContainer container;
        private CompareGridValueFormatter formatter;
        protected bool disposed;
        /// <summary>
        /// Read by OnCustomDrawEmptyForeground to decide whether an empty grid shows the
        /// excluded-rows message.
        /// </summary>
        private bool drawExcludedCaption;

        /// <summary>
        /// Init runs at once and attaches handlers to grid and view, so both must already be set
        /// here.
        /// </summary>
        public CompareController(IIocContainer container, ComparisonState gridComparisonState, DataComparisonResultsControl comparisonResultsControl, CompareGridControl grid, CompareGridView view, bool suppressDirection = false)
        {
            this.comparisonResultsControl = comparisonResultsControl;
            this.grid = grid;
            this.view = view;
            this.SuppressDirection = suppressDirection;
            this.container = container;
            this.gridComparisonState = gridComparisonState;
            this.Init();
        }

        public void Dispose()
        {
            // The finalizer does not need to run once the handlers have been detached here.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #region public properties
        /// <summary>
        /// Read from the results control on every access, so it follows the current selection and
        /// can be null when nothing is selected.
        /// </summary>
        public DataComparisonObject ComparisonObject
        {
            get { return this.comparisonResultsControl.SelectedComparisonObject; }
        }

        public bool DrawExcludedCaption
        {
            get { return this.drawExcludedCaption; }
            set { this.drawExcludedCaption = value; }
        }

        /// <summary>
        /// False until a data source has been bound, which is also when InitializeView has laid out
        /// the columns.
        /// </summary>
        public bool HasData
        {
            get { return this.virtualDataSource != null; }
        }

        private bool isUpdateColumnVisible = true;

        /// <summary>
        /// The setter applies at once when the checkbox column exists; otherwise only the stored
        /// flag changes. InitializeView sets the column's visibility from CanIncludeInScript, not
        /// from this flag.
        /// </summary>
        public bool IsUpdateColumnVisible
        {
            get { return isUpdateColumnVisible; }
            set
            {
                isUpdateColumnVisible = value;
                GridColumn column = this.view.Columns.ColumnByFieldName(UpdateColumn);
                if (column != null)
                    column.Visible = value;
            }
        }

        /// <summary>
        /// Guarded by the disposed flag, so a second call does nothing. It removes the style and
        /// option subscriptions, the grid and view handlers added in Init, and disposes the image
        /// provider and the formatter.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                this.windowSubscription.TryDispose();
                ObjectExtensions.TryDispose(imageProvider);

                if (optionService != null)
                {
                    optionService.OptionsChanged -= HandleOptionsChanged;
                    optionService = null;
                }

                if (grid != null)
                {
                    grid.DataSourceChanged -= OnDataSourceChanged;
                    grid.CustomCreateLob -= OnCustomCreateLob;
                }

                formatter?.Dispose();

                if (view != null)
                {
                    view.ShowingEditor -= OnShowingEditor;
                    view.CustomDrawCell -= OnCustomDrawCell;
                    view.CheckChanged -= OnGridCheckChanged;
                    view.GroupCheckToggled -= OnGridGroupCheckToggled;
                    view.FocusedRowChanged -= OnFocusedRowChanged;
                    view.GotFocus -= OnGotFocus;
                    view.FocusedColumnChanged -= OnFocusedColumnChanged;
                    view.CustomDrawEmptyForeground -= OnCustomDrawEmptyForeground;
                    view.CustomDrawFooterCell -= OnCustomDrawFooterCell;
                    view.CustomSummaryCalculate -= OnCustomSummaryCalculate;
                    view.CustomDrawColumnHeader -= OnCustomDrawColumnHeader;
                    view.CustomColumnDisplayText -= OnCustomColumnDisplayText;
                    view.DoubleClick -= OnDoubleClick;
                }

                disposed = true;
            }
        }

        /// <summary>
        /// Runs the same detaching steps when Dispose was never called.
        /// </summary>
        ~CompareController()
        {
            Dispose(false);
        }

        #endregion    
        #region public methods
        /// <summary>
        /// Stores the new direction and repaints only when data is bound, because the header
        /// handlers read direction at the next paint. Passing null turns off the header fill and
        /// arrows, since OnCustomDrawColumnHeader returns early for it.
        /// </summary>
        public void ChangeDirection(bool? sourceToTarget)
        {
            if (this.SuppressDirection)
            {
                return;
            }
            direction = sourceToTarget;
            if (this.grid.DataSource == null)
            {
                return;
            }
            this.view.GridControl.Invalidate();
        }

        /// <summary>
        /// Applies or removes hiding of the empty side of each pair. Visibility and visible indices
        /// are set first, then captions, which depend on whether one side is hidden, then header
        /// and cell alignment. Best fit runs only when a caption changed. Summaries are rebuilt
        /// after EndUpdate because LoadSummary numbers its tags by visible order.
        /// </summary>
        public void HideEmptyColumns(bool hideColumns)
        {
            this.view.BeginUpdate();
            try
            {
                // Visibility must be settled before captions, because in one-sided mode the
                // caption goes onto the remaining column of each pair.
                this.UpdateColumnsVisibleIndex(hideColumns);
                this.SetColumnsCaption(hideColumns, out bool captionChanged);

                this.SetColumnCaptionWordWrap(hideColumns);

                if (captionChanged)
                    this.view.BestFitColumns();
            }
            finally
            {
                this.view.EndUpdate();
            }

            this.LoadSummary();
        }

        /// <summary>
        /// Scans every row and returns true as soon as one row of the column is source-only or
        /// target-only. It costs one pass over the rows per call, and CollectUnmodifiedColumns
        /// calls it per data column in All mode.
        /// </summary>
        public bool IsSourceOrTargetInColumn(GridColumn сolumn)
        {
            for (int i = 0; i < this.view.RowCount; i++)
            {
                if (this.IsCellSourceOrTarget(сolumn, i))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Moves focus down (next true) or up within the focused column to the nearest row whose
        /// cell differs or whose row exists on one side only, then selects that cell together with
        /// the cell to its right. Nothing moves when the focused column is internal or sits at
        /// visible index 0.
        /// </summary>
        public void ShowDifferenceInColumn(bool next)
        {
            int rowHandle = this.view.FocusedRowHandle;
            GridColumn focusedColumn = this.view.FocusedColumn;

            int pairOfColumnsStartIndex = 0;

            if (focusedColumn != null)
            {
                if (!IsInternalColumn(focusedColumn))
                {
                    pairOfColumnsStartIndex = this.view.FocusedColumn.VisibleIndex;
                }
            }

            // A column at visible index 0 is treated the same as no focused column.
            if (pairOfColumnsStartIndex == 0) // no column is selected
            {
                return;
            }
            
            // Search starts one row away from the focused row; when no row matches, the view only
            // regains focus.
            int currentRowHandleIndex = rowHandle + (next ? 1 : -1);
            while (next ? currentRowHandleIndex < this.view.RowCount : currentRowHandleIndex >= 0)
            {
                if (this.IsCellWithDifferentValue(focusedColumn, currentRowHandleIndex) || this.IsCellSourceOrTarget(focusedColumn, currentRowHandleIndex))
                {
                    this.view.ClearSelection();
                    this.view.FocusedRowHandle = currentRowHandleIndex;
                    // The pair is the focused column and the next visible column; for example,
                    // focus at visible index 4 selects columns 4 and 5 of the found row.
                    GridColumn firstColumn = this.view.VisibleColumns[pairOfColumnsStartIndex];
                    GridColumn secondColumn = this.view.VisibleColumns[pairOfColumnsStartIndex + 1];
                    // Assigning the second column and then the first leaves the first column of
                    // the pair focused.
                    this.view.FocusedColumn = secondColumn;
                    this.view.FocusedColumn = firstColumn;
                    this.view.SelectCells(currentRowHandleIndex, firstColumn, currentRowHandleIndex, secondColumn);
                    this.view.Focus();
                    return;
                }

                currentRowHandleIndex += next ? 1 : -1;
            }
            this.view.Focus();
        }

        /// <summary>
        /// Searches cell by cell, left to right and then down (or right to left and then up),
        /// starting next to the focused cell. It stops at the first non-internal column whose right
        /// neighbour is also non-internal and whose cell differs or whose row is one-sided, then
        /// selects both cells.
        /// </summary>
        public void ShowDifferenceInRow(bool next)
        {
            int rowHandle = this.view.FocusedRowHandle;
            // With no focused row there is no starting point, so nothing happens.
            if (rowHandle == DevExpress.XtraGrid.GridControl.InvalidRowHandle) // no row is focused (an empty grid)
            {
                return;
            }
            GridColumn focusedColumn = this.view.FocusedColumn;
            // Without a focused column, a forward search starts from the left edge and a backward
            // search from beyond the right edge.
            int pairOfColumnsStartIndex = next ? 0 : this.view.Columns.Count;

            if (focusedColumn != null)
                pairOfColumnsStartIndex = this.view.FocusedColumn.VisibleIndex;

            var currentColumnIndex = next ? pairOfColumnsStartIndex + 1 : pairOfColumnsStartIndex - 1;

            // Stepping onto the last visible column or past it wraps to the first column of the
            // next row, and stepping below 0 wraps to the last column of the previous row.
            // Example: with 10 visible columns and focus at index 8 going forward, index 9 is not
            // less than 9, so the search resumes at column 0 of the next row.
            if (currentColumnIndex >= this.view.VisibleColumns.Count - 1)
            {
                currentColumnIndex = 0;
                rowHandle++;
            }
            else if (currentColumnIndex < 0)
            {
                rowHandle--;
                currentColumnIndex = this.view.VisibleColumns.Count - 1;
            }

            while (next ? rowHandle < this.view.RowCount : rowHandle >= 0)
            {
                while (next ? currentColumnIndex < this.view.VisibleColumns.Count : currentColumnIndex > 0)
                {
                    // Checkbox, status, difference-flag and stub columns are stepped over.
                    if (IsInternalColumn(this.view.VisibleColumns[currentColumnIndex]))
                    {
                        currentColumnIndex += next ? 1 : -1;
                        continue;
                    }
                    GridColumn firstColumn = this.view.VisibleColumns[currentColumnIndex];
                    GridColumn secondColumn = this.view.VisibleColumns[currentColumnIndex + 1];
                    if (secondColumn != null && !IsInternalColumn(secondColumn))
                        if (this.IsCellWithDifferentValue(firstColumn, rowHandle) || this.IsCellSourceOrTarget(firstColumn, rowHandle))
                        {
                            this.view.ClearSelection();
                            this.view.FocusedRowHandle = rowHandle;
                            this.view.FocusedColumn = secondColumn;
                            this.view.FocusedColumn = firstColumn;
                            this.view.SelectCells(rowHandle, firstColumn, rowHandle, secondColumn);
                            this.view.Focus();
                            return;
                        }
                    currentColumnIndex += next ? 1 : -1;
                }

                // After a row is exhausted the column index restarts at the row edge in the search
                // direction.
                currentColumnIndex = next ? 0 : this.view.VisibleColumns.Count - 1;
                rowHandle += next ? 1 : -1;
            }

            this.view.Focus();
        }

        /// <summary>
        /// Works only for All and Different grids. Hiding collects the list again from the current
        /// data and stores it in previousFixedColumns. Showing reuses the last collected list, so
        /// exactly the columns hidden before reappear.
        /// </summary>
        public void UpdateViewForHideUnmodifiedColumn()
        {
            if (this.gridComparisonState != ComparisonState.All && this.gridComparisonState != ComparisonState.Different)
                return;
            this.view.BeginUpdate();
            try
            {
                if (this.comparisonResultsControl.HideUnmodifiedColumns)
                {
                    this.CollectUnmodifiedColumns(this.previousFixedColumns);
                    this.HideUnmodifiedColumn(this.previousFixedColumns);
                }
                else
                    this.ShowUnmodifiedColumn(this.previousFixedColumns);
            }
            finally
            {
                this.view.EndUpdate();
            }
        }
        #endregion
        #region protected methods
        /// <summary>
        /// Handler behind the grid's CustomCreateLob event. The base returns null, leaving the
        /// event's LobData null; derived controllers can build LOB data from the binary flag and
        /// the column.
        /// </summary>
        protected virtual ILobData CustomCreateLob(bool isBin, GridColumn column)
        {
            return null;
        }

        /// <summary>
        /// Applies only to non-stub columns that have a Tag and lie past the fixed block. Hidden
        /// fixed columns are added back to VisibleIndex so position is measured as if all fixed
        /// columns were shown: with 3 fixed columns, one hidden, the first data-area column has
        /// visible index 2, and 2 + 1 = 3 passes. The result depends on the row status alone.
        /// </summary>
        protected bool IsCellSourceOrTarget(GridColumn column, int rowHandle)
        {
            bool result = false;
            if (column.Caption != StubConst && column.VisibleIndex + GetCountHiddenFixedColumns() >= this.virtualDataSource.FixedColumnsCount && column.Tag != null)
            {
                ComparisonState comparisonState = (ComparisonState)this.view.GetRowCellValue(rowHandle, StatusColumn);
                result = comparisonState == ComparisonState.Source || comparisonState == ComparisonState.Target;
            }
            return result;
        }

        /// <summary>
        /// Uses the same column test as IsCellSourceOrTarget. Tag / 2 is the pair index, so a
        /// pair's source column (even Tag) and target column (odd Tag) read the same flag: Tags 4
        /// and 5 both read flag 2. DBNull, a null array and an index outside the array all count as
        /// no difference.
        /// </summary>
        protected bool IsCellWithDifferentValue(GridColumn column, int rowHandle)
        {
            if (column.Caption != StubConst && column.VisibleIndex + this.GetCountHiddenFixedColumns() >= this.virtualDataSource.FixedColumnsCount && column.Tag != null)
            {
                var columnDifferenceIndex = (int)column.Tag / 2;
                object valuesComparisonResult = this.view.GetRowCellValue(rowHandle, OriginalValue);

                if (valuesComparisonResult == DBNull.Value)
                {
                    return false;
                }

                var columnDifferences = (bool[])valuesComparisonResult;

                if (columnDifferences != null && columnDifferenceIndex >= 0 && columnDifferenceIndex < columnDifferences.Length && columnDifferences[columnDifferenceIndex])
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A null data source is ignored, so the previous layout stays. InitializeView must run
        /// before ChangeDirection and LoadSummary, because both rely on the stubs and column Tags
        /// it creates.
        /// </summary>
        protected virtual void OnDataSourceChanged()
        {
            if (this.grid.DataSource == null)
            {
                return;
            }
            // Later code reads FixedColumnsCount and the property descriptors from this cached
            // source.
            this.virtualDataSource = this.grid.DataSource as VirtualDataSource;
            this.InitializeView();
            this.ChangeDirection(this.direction);
            this.LoadSummary();
        }

        protected void RegisterCommandHandlers(string commandName, string commandGroup, CommandHandler invoke, CommandHandler update)
        {
            // Command handlers are kept by the results control, not by this controller.
            this.comparisonResultsControl.RegisterCommandHandlers(commandName, commandGroup, invoke, update);
        }

        #endregion

        #region private methods
        
        /// <summary>
        /// The formatter returns null when it has no text of its own for the value, and the grid's
        /// default text is then kept.
        /// </summary>
        private void OnCustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            string formatted = this.formatter.FormatCellValue(e.Value);
            if (formatted != null)
                e.DisplayText = formatted;
        }

        /// <summary>
        /// Turns header word wrap off for every column and centres the headers of the two columns
        /// after each stub. Paired view aligns source cells right and target cells left so values
        /// meet at the stub; in a Source or Target grid with empty columns hidden, the one visible
        /// side gets default alignment. It relies on each stub being followed by two columns.
        /// </summary>
        private void SetColumnCaptionWordWrap(bool hideColumns)
        {
            bool isSimpleComparison = hideColumns && this.gridComparisonState is ComparisonState.Source or ComparisonState.Target;
            for (var i = 0; i < view.Columns.Count; i++)
            {
                view.Columns[i].AppearanceHeader.TextOptions.WordWrap = WordWrap.NoWrap;
                if (view.Columns[i].Caption == StubConst)
                {
                    view.Columns[i + 1].AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;
                    view.Columns[i + 2].AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;

                    if (isSimpleComparison)
                    {
                        if (gridComparisonState == ComparisonState.Source)
                            view.Columns[i + 1].AppearanceCell.TextOptions.HAlignment = HorzAlignment.Default;
                        else if (gridComparisonState == ComparisonState.Target)
                            view.Columns[i + 2].AppearanceCell.TextOptions.HAlignment = HorzAlignment.Default;
                    }
                    else
                    {
                        view.Columns[i + 1].AppearanceCell.TextOptions.HAlignment = HorzAlignment.Far;
                        view.Columns[i + 2].AppearanceCell.TextOptions.HAlignment = HorzAlignment.Near;
                    }
                }
            }
        }

        /// <summary>
        /// The view is removed from the control while columns are hidden and restored in finally,
        /// so it comes back even if hiding throws.
        /// </summary>
        private void HideUnmodifiedColumn(ICollection<GridColumn> columnsWithoutChanges)
        {
            BaseCompareGridView.RemoveViewFromControl(this.view);
            try
            {
                foreach (GridColumn column in columnsWithoutChanges)
                {
                    column.Visible = false;
                }
            }
            finally
            {
                BaseCompareGridView.RestoreViewInControl();
            }
        }

        /// <summary>
        /// Clears the list, then walks the columns after the fixed block in absolute order,
        /// skipping stubs. stubCountTemp counts data columns seen, hidden or visible, so an even
        /// count marks the source side and count / 2 is the pair index into ColumnsChanges. In All
        /// mode a column with any one-sided row is kept. A null ColumnsChanges collects nothing,
        /// and an empty array marks every visible pair as unchanged.
        /// </summary>
        private void CollectUnmodifiedColumns(ICollection<GridColumn> columnsWithoutChanges)
        {
            columnsWithoutChanges.Clear();
            int stubCountTemp = 0;
            for (int i = this.virtualDataSource.FixedColumnsCount; i < this.view.Columns.Count; ++i)
            {
                var gridColumn = this.view.Columns[i];
                if (gridColumn.Caption == StubConst)
                    continue;
                if (this.gridComparisonState == ComparisonState.All && this.IsSourceOrTargetInColumn(gridColumn))
                    continue;

                if (gridColumn.Visible == false)
                {
                    stubCountTemp++;
                    continue;
                }

                // Example: a visible column reached with count 4 is the source side of pair 2; if
                // ColumnsChanges[2] is 0, the stub before it, the column itself and the next
                // visible column are collected.
                if (stubCountTemp % 2 == 0)
                {
                    int columnDataSourceIndex = stubCountTemp / 2;
                    if (this.ComparisonObject.ComparisonResult.ColumnsChanges != null)
                        if (this.ComparisonObject.ComparisonResult.ColumnsChanges.Length == 0
                            || this.ComparisonObject.ComparisonResult.ColumnsChanges[columnDataSourceIndex] == 0)
                        {
                            columnsWithoutChanges.Add(this.view.VisibleColumns[gridColumn.VisibleIndex - 1]);
                            columnsWithoutChanges.Add(gridColumn);
                            columnsWithoutChanges.Add(this.view.VisibleColumns[gridColumn.VisibleIndex + 1]);
                        }
                }

                stubCountTemp++;
            }
        }

        /// <summary>
        /// Footers appear only in All and Different grids. The first key column gets Tag -1, which
        /// draws the row label; other key columns get no summary. The remaining non-internal
        /// visible columns are tagged 0, 1, 2 and so on in visible order. With two keys and pairs A
        /// and B: key 1 is -1, A's columns are 0 and 1, B's are 2 and 3.
        /// </summary>
        private void LoadSummary()
        {
            if (this.gridComparisonState != ComparisonState.All && this.gridComparisonState != ComparisonState.Different)
            {
                this.view.OptionsView.ShowFooter = false;
                return;
            }

            this.view.OptionsView.ShowFooter = true;
            int iKeyColumnsCounter;
            int columnIndexInGrid = iKeyColumnsCounter = 0;

            this.view.BeginUpdate();
            try
            {
                foreach (GridColumn column in this.view.VisibleColumns)
                {
                    // Each column's summary is put in update mode, and CancelUpdate releases it
                    // after its item is set.
                    column.Summary.BeginUpdate();

                    if (this.IsInternalColumn(column))
                        continue;

                    if (iKeyColumnsCounter < this.ComparisonObject.KeyColumns.Count)
                    {
                        if (iKeyColumnsCounter == 0)
                        {
                            column.SummaryItem.SummaryType = SummaryItemType.Custom;
                            column.SummaryItem.Tag = -1;
                        }

                        iKeyColumnsCounter++;
                        column.Summary.CancelUpdate();
                        continue;
                    }

                    column.SummaryItem.SummaryType = SummaryItemType.Custom;
                    column.SummaryItem.Tag = columnIndexInGrid;
                    columnIndexInGrid++;
                    column.Summary.CancelUpdate();
                }
            }
            finally
            {
                // Guarded so a view with no columns does not index Columns[0].
                if (this.view.Columns.Count > 0)
                {
                    this.view.Columns[0].Summary.EndUpdate();
                }

                this.view.EndUpdate();
            }
        }

        private void OnDataSourceChanged(object sender, EventArgs e)
        {
            OnDataSourceChanged();
        }

        /// <summary>
        /// Routes the grid event to the overridable CustomCreateLob.
        /// </summary>
        private void OnCustomCreateLob(object sender, CreateLobEventArgs e)
        {
            e.LobData = this.CustomCreateLob(e.IsBinary, e.GridColumn);
        }

        /// <summary>
        /// Does nothing for a null or empty list. After the columns are shown, RearrangeColumns
        /// sets visible order back to absolute order so each column returns to its place beside its
        /// stub.
        /// </summary>
        private void ShowUnmodifiedColumn(IEnumerable<GridColumn> columnsWithoutChanges)
        {
            if (columnsWithoutChanges.IsNullOrEmpty())
            {
                return;
            }

            BaseCompareGridView.RemoveViewFromControl(this.view);
            try
            {
                foreach (GridColumn column in columnsWithoutChanges)
                {
                    column.Visible = true;
                }

                this.RearrangeColumns();
            }
            finally
            {
                BaseCompareGridView.RestoreViewInControl();
            }
        }

        /// <summary>
        /// The option subscription is set up before RefreshSettings so the colours are loaded once
        /// here and again on each change. The formatter must exist before any display-text event.
        /// Repository items are added to the grid before InitializeView assigns them as column
        /// editors. Direction starts at true. The handlers attached here are the ones Dispose
        /// removes.
        /// </summary>
        private void Init()
        {
            // The handler is attached once the style service exists; disposing the returned handle
            // detaches it.
            windowSubscription = ServiceManager.DoWhenServiceCreated<IVisualStyleService>(RegisterWindowsEventHandlers, UnregisterWindowsEventHandlers);
            this.optionService = ServiceManager.TryGetService<IOptionService>();
            this.optionService.OptionsChanged += this.HandleOptionsChanged; 
            this.RefreshSettings();
            this.formatter = this.container.Resolve<CompareGridValueFormatter>();
            this.direction = true;
            this.view.Images = ServiceManager.Images.ImageList;
            this.imageUserNamereg = ServiceManager.Images.GetImageIndex(1014);
            this.chkUpdateColumn = new RepositoryItemCheckEdit();
            this.grid.RepositoryItems.Add(this.chkUpdateColumn);
            this.rcmbStatus = this.CreateRcmbStatus();
            this.grid.RepositoryItems.Add(this.rcmbStatus);
            this.grid.DataSourceChanged += this.OnDataSourceChanged;
            this.grid.CustomCreateLob += this.OnCustomCreateLob;
            this.view.CustomDrawCell += this.OnCustomDrawCell;
            this.view.ShowingEditor += this.OnShowingEditor;
            this.view.CheckChanged += this.OnGridCheckChanged;
            this.view.GroupCheckToggled += this.OnGridGroupCheckToggled;
            this.view.FocusedRowChanged += this.OnFocusedRowChanged;
            this.view.GotFocus += this.OnGotFocus;
            this.view.FocusedColumnChanged += this.OnFocusedColumnChanged;
            this.view.CustomDrawEmptyForeground += this.OnCustomDrawEmptyForeground;
            this.view.CustomDrawFooterCell += this.OnCustomDrawFooterCell;
            this.view.CustomSummaryCalculate += this.OnCustomSummaryCalculate;
            this.view.CustomDrawColumnHeader += this.OnCustomDrawColumnHeader;
            this.view.CustomColumnDisplayText += this.OnCustomColumnDisplayText;
            this.view.DoubleClick += this.OnDoubleClick;
            // Created here so UpdateViewForHideUnmodifiedColumn always has a list to fill or read.
            this.previousFixedColumns = new List<GridColumn>();
        }

        #region draw icons and images for columns, rows, cells

        /// <summary>
        /// InitializeView tags source columns with even numbers. With direction true or null the
        /// source column counts as the from side; with false the target column (odd Tag) does. This
        /// decides which header gets the filled block and which gets the arrow.
        /// </summary>
        protected bool IsSourceColumn(GridColumn column)
        {
            var tag = (int)column.Tag;

            if (direction ?? true)
                return tag % 2 == 0;
            return tag % 2 != 0;
        }

        /// <summary>
        /// Parity alone gives the data side: even Tags come from ComparisonObject.Source, odd Tags
        /// from Target.
        /// </summary>
        protected bool IsSourceColumnRegardlessDirection(GridColumn column)
        {
            return (int)column.Tag % 2 == 0;
        }

        /// <summary>
        /// Checkbox, difference-flag, status and stub columns are internal; navigation, footers and
        /// captions skip them.
        /// </summary>
        private bool IsInternalColumn(GridColumn column)
        {
            return column.FieldName == UpdateColumn ||
                   column.FieldName == OriginalValue ||
                   column.FieldName == StatusColumn ||
                   column.Caption == StubConst;
        }

        /// <summary>
        /// Because of the post-increment and post-decrement, the out value is the neighbouring
        /// index: index + 1 when direction is true or null, index - 1 when false. The return value
        /// compares the index from before that step. Example: a column at index 6 with direction
        /// true gives out 7 and returns true.
        /// </summary>
        private bool IndexOfColumn(GridColumn column, out int columnIndex)
        {
            columnIndex = this.view.Columns.IndexOf(column);

            if (direction ?? true)
                return columnIndex++ < this.view.Columns.Count;

            return columnIndex-- >= 0;
        }

        /// <summary>
        /// In identical rows the checkbox cell gets only its background, so no checkbox is drawn;
        /// OnShowingEditor likewise blocks editing there. Cells in the fixed block keep default
        /// drawing, and data-area cells go to DrawCell.
        /// </summary>
        private void OnCustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            if (e.Column.FieldName == UpdateColumn &&
                (ComparisonState)this.view.GetRowCellValue(e.RowHandle, StatusColumn) == ComparisonState.Identical)
            {
                e.Cache.FillRectangle(e.Appearance.GetBackBrush(e.Cache), e.Bounds);
                e.Handled = true;
                return;
            }
            if (e.Column.VisibleIndex + GetCountHiddenFixedColumns() >= this.virtualDataSource.FixedColumnsCount)
            {
                this.DrawCell(sender, e);
            }
        }

        /// <summary>
        /// Header decoration appears only when the selected object has records to synchronise, the
        /// grid is not the Identical one and a direction is set. The from-side header gets a filled
        /// block and its partner gets an arrow. While the from-side header is hot, the partner
        /// header is stored in dragEnterColumn and repainted so its arrow turns hot; when it cools
        /// down, the partner is cleared and repainted.
        /// </summary>
        private void OnCustomDrawColumnHeader(object sender, ColumnHeaderCustomDrawEventArgs e)
        {
            if (e.Column == null || this.ComparisonObject == null || !this.ComparisonObject.ComparisonResult.HasRecordsToSynchronize || gridComparisonState == ComparisonState.Identical || direction == null)
            {
                return;
            }

            GridColumn column = e.Column;
            if (column.Caption != StubConst && column.VisibleIndex + GetCountHiddenFixedColumns() >= this.virtualDataSource.FixedColumnsCount && column.Tag != null)
            {
                if (this.IsSourceColumn(column))
                {
                    this.DrawHeaderCell(e, direction.Value);
                    if (e.Info.State == ObjectState.Hot)
                    {
                        if (this.IndexOfColumn(e.Column, out int hotColumn))
                        {
                            this.dragEnterColumn = this.view.Columns[hotColumn];
                            this.view.InvalidateColumnHeader(this.dragEnterColumn);
                        }
                    }
                    else
                    {
                        if (this.dragEnterColumn != null && this.IndexOfColumn(e.Column, out int notHotColumn) && this.dragEnterColumn == this.view.Columns[notHotColumn])
                        {
                            this.dragEnterColumn = null;
                            this.view.InvalidateColumnHeader(this.view.Columns[notHotColumn]);
                        }
                    }
                }
                else
                {
                    this.DrawCentralHeaderCell(e, direction.Value);
                }
            }
        }

        /// <summary>
        /// Paints a message only when enabled and the view has no rows; the message names the kind
        /// of rows this grid would show.
        /// </summary>
        private void OnCustomDrawEmptyForeground(object sender, CustomDrawEventArgs e)
        {
            if (!this.DrawExcludedCaption)
            {
                return;
            }
            if (((GridView)sender).RowCount != 0)
                return;
            string type = string.Empty;
            switch (gridComparisonState)
            {
                case ComparisonState.Target:
                    type = CompareSR.OnlyTarget;
                    break;
                case ComparisonState.Source:
                    type = CompareSR.OnlySource;
                    break;
                case ComparisonState.Identical:
                    type = CompareSR.IdenticalRecords;
                    break;
                case ComparisonState.Different:
                    type = CompareSR.DifferentRecords;
                    break;
                // All and other states draw nothing.
                default:
                    return;
            }

            var format = new StringFormat();
            format.LineAlignment = format.Alignment = StringAlignment.Center;
            string noDataMessage = string.Format(CompareSR.DataComparisonExcludedRowsDescription, type);
            e.Graphics.DrawString(noDataMessage, e.Appearance.Font, SystemBrushes.ControlDark,
                new RectangleF(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height), format);
        }

        /// <summary>
        /// Tag -1 draws the changes label. Other tags read ColumnsChanges at pair index Tag / 2,
        /// and in All mode the source-only and target-only record counts are added. An even Tag
        /// draws the column caption right-aligned, and an odd Tag draws ": count", so a pair reads
        /// as "Name : 6" across its two footer cells.
        /// </summary>
        private void OnCustomDrawFooterCell(object sender, FooterCellCustomDrawEventArgs e)
        {
            if (this.ComparisonObject == null)
            {
                return;
            }

            if (gridComparisonState != ComparisonState.All && gridComparisonState != ComparisonState.Different)
            {
                // Other grids show no footers, so drawing is suppressed.
                e.Handled = true;
                return;
            }

            var textFormat = new StringFormat();
            int summaryItemIndex = Convert.ToInt32(e.Column.SummaryItem.Tag);
            string text;

            if (summaryItemIndex == -1)
            {
                text = CompareSR.DataSummaryChanges_Text;
            }
            else
            {
                // With no difference flags the count starts at zero.
                var columnsCount = this.ComparisonObject.ComparisonResult.ColumnsDifferenceFlags.Count;
                int columnValue = 0;
                if (columnsCount > 0 && summaryItemIndex / 2 < this.ComparisonObject.ComparisonResult.ColumnsChanges.Length)
                    columnValue = this.ComparisonObject.ComparisonResult.ColumnsChanges[summaryItemIndex / 2];

                switch (gridComparisonState)
                {
                    case ComparisonState.Target:
                        columnValue = (int)this.ComparisonObject.ComparisonResult.TargetRecordCount;
                        break;
                    case ComparisonState.Source:
                        columnValue = (int)this.ComparisonObject.ComparisonResult.SourceRecordCount;
                        break;
                    // Example: ColumnsChanges[1] = 3, 2 source-only and 1 target-only records, Tag
                    // 3 gives ": 6".
                    case ComparisonState.All:
                        columnValue +=
                            (int)this.ComparisonObject.ComparisonResult.SourceRecordCount +
                            (int)this.ComparisonObject.ComparisonResult.TargetRecordCount;
                        break;
                }

                string caption = e.Column.FieldName;
                if (summaryItemIndex % 2 == 1)
                {
                    text = $": {columnValue}";
                }
                else
                {
                    GridColumn previousColumn = e.Column;
                    if (string.Compare(e.Column.Caption, previousColumn.Caption, StringComparison.InvariantCultureIgnoreCase) != 0)
                        caption = $"{e.Column.Caption} {CompareSR.With} {previousColumn.Caption}";

                    text = $"{caption} ";
                    textFormat.Alignment = StringAlignment.Far;
                }
            }

            textFormat.LineAlignment = StringAlignment.Center;
            e.Appearance.FontStyleDelta = FontStyle.Regular;

            if (!string.IsNullOrEmpty(text))
            {
                e.Appearance.DrawString(e.Cache, text, e.Bounds, textFormat);
            }

            e.Handled = true;
        }

        /// <summary>
        /// No value is computed here; the footer text is built in OnCustomDrawFooterCell from the
        /// comparison result.
        /// </summary>
        private void OnCustomSummaryCalculate(object sender, CustomSummaryEventArgs e)
        {
            e.TotalValueReady = true;
        }
        #endregion

        #region grid events
        /// <summary>
        /// Acts only on data cells of non-internal columns. It shows the data viewer first, then
        /// focuses the clicked cell and opens its editor.
        /// </summary>
        private void OnDoubleClick(object sender, EventArgs e)
        {
            GridHitInfo hi = this.view.CalcHitInfo(this.view.GridControl.PointToClient(Control.MousePosition));
            if (!hi.InRowCell || hi.Column == null || this.IsInternalColumn(hi.Column))
                return;

            IDataViewService dataViewService = ServiceManager.GetService<IDataViewService>();
            dataViewService.ShowDataViewer();

            this.view.Focus();
            this.view.FocusedRowHandle = hi.RowHandle;
            this.view.FocusedColumn = hi.Column;
            this.view.ShowEditor();
            this.view.Focus();
        }

        /// <summary>
        /// Focus changes of column, row or view all raise LobDataChanged so listeners can refresh
        /// for the current cell.
        /// </summary>
        private void OnFocusedColumnChanged(object sender, FocusedColumnChangedEventArgs e)
        {
            this.OnSelectionChanged();
        }

        private void OnFocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            this.OnSelectionChanged();
        }

        private void OnGotFocus(object sender, EventArgs e)
        {
            this.OnSelectionChanged();
        }

        /// <summary>
        /// Group check toggles are relayed through the same GridCheckChanged event as row check
        /// changes.
        /// </summary>
        private void OnGridGroupCheckToggled(object sender, GroupCheckToggledEventArgs e)
        {
            GridCheckChanged?.Invoke(sender, e);
        }

        /// <summary>
        /// Rows that are identical on both sides cannot be toggled for inclusion.
        /// </summary>
        private void OnShowingEditor(object sender, CancelEventArgs e)
        {
            if (this.view.FocusedColumn.FieldName == UpdateColumn)
            {
                var statusValue = (ComparisonState)this.view.GetRowCellValue(this.view.FocusedRowHandle, StatusColumn);
                e.Cancel = statusValue == ComparisonState.Identical;
            }
        }

        #endregion

        private void OnGridCheckChanged(object sender, CheckChangedEventArgs e)
        {
            GridCheckChanged?.Invoke(sender, e);
        }

        /// <summary>
        /// Builds the layout for a new data source inside one update batch. The fixed block is
        /// configured, data columns are tagged and alternately bound to the source and target
        /// tables, stubs are inserted before each pair, and then the checkbox column, empty-column
        /// hiding and unmodified-column hiding are applied. Best fit runs after EndUpdate.
        /// </summary>
        private void InitializeView()
        {
            // Reset so stub insert positions are computed from zero for the new columns.
            this.stubCount = 0;
            var activeGridView = this.grid.MainView as DataEditorGridView;
            activeGridView.BeginUpdate();

            try
            {
                // Status column: always visible, fixed width, not sortable, shown through the
                // image combo.
                var statusColumn = activeGridView.Columns[StatusColumn];
                if (statusColumn != null)
                {
                    statusColumn.OptionsColumn.AllowSize = false;
                    statusColumn.OptionsColumn.AllowSort = DefaultBoolean.False;
                    statusColumn.Caption = CompareSR.Status;
                    statusColumn.Visible = true;
                    statusColumn.ColumnEdit = this.rcmbStatus;
                }

                // The difference-flag column is only read by code, so it is hidden and kept out of
                // the customization form.
                var originalValueColumn = activeGridView.Columns[OriginalValue];
                if (originalValueColumn != null)
                {
                    originalValueColumn.FieldName = OriginalValue;
                    originalValueColumn.Visible = false;
                    originalValueColumn.OptionsColumn.ShowInCustomizationForm = false;
                }

                int columnCount = activeGridView.Columns.Count;
                // All columns except the checkbox column are made read-only.
                for (int i = 0; i < columnCount; i++)
                {
                    if (activeGridView.Columns[i].FieldName != UpdateColumn)
                        activeGridView.Columns[i].OptionsColumn.AllowEdit = false;
                }

                int fixedColumnCount = this.virtualDataSource.FixedColumnsCount;
                // The fixed block is pinned and ordered only when there is more than one column
                // beyond it; key columns are pinned left when the results control locks them.
                if (columnCount > fixedColumnCount + 1)
                {
                    for (int i = 0; i < fixedColumnCount; i++)
                    {
                        activeGridView.Columns[i].OptionsColumn.ShowInCustomizationForm = false;
                        if (activeGridView.Columns[i].FieldName != UpdateColumn)
                            activeGridView.Columns[i].Fixed = this.comparisonResultsControl.KeyColumnsLocked ? FixedStyle.Left : FixedStyle.None;
                    }

                    for (int i = 0; i < fixedColumnCount; i++)
                    {
                        activeGridView.Columns[i].VisibleIndex = i;
                    }
                }

                for (int i = 0; i < fixedColumnCount; i++)
                {
                    if (!IsInternalColumn(activeGridView.Columns[i]))
                        activeGridView.Columns[i].ImageIndex = imageUserNamereg;
                }

                // Tags count 0, 1, 2 and so on across the data columns, alternating source and
                // target. With 3 fixed columns, column 3 gets Tag 0 from the source table and
                // column 4 gets Tag 1 from the target table.
                bool isSource = true;
                var pairCounter = 0;

                for (int i = fixedColumnCount; i < columnCount; i++)
                {
                    activeGridView.Columns[i].Tag = pairCounter++;
                    SetupCustomEditor(activeGridView.Columns[i], isSource ? this.ComparisonObject.Source : this.ComparisonObject.Target);
                    isSource = !isSource;
                }

                // Stubs are placed by visible count in steps of two, and each insert position is
                // shifted by the stubs already added. Example: 2 fixed columns and four data
                // columns give inserts at 2 and 5, producing K0 K1 S A0 A1 S B0 B1.
                columnCount = activeGridView.VisibleColumns.Count;

                for (int i = fixedColumnCount; i < columnCount; i += 2)
                {
                    var stubColumn = new GridColumn
                    {
                        Caption = StubConst,
                        Visible = true,
                        MinWidth = 3,
                        Width = 3
                    };

                    stubColumn.OptionsColumn.AllowFocus = false;
                    stubColumn.OptionsColumn.AllowEdit = false;
                    stubColumn.OptionsColumn.AllowMove = false;
                    stubColumn.OptionsColumn.AllowSize = false;
                    stubColumn.OptionsFilter.AllowFilter = false;
                    stubColumn.OptionsColumn.ShowInCustomizationForm = false;

                    activeGridView.Columns.Insert(i + this.stubCount, stubColumn);

                    // The stub's Tag holds the two columns right after it, source first;
                    // UpdateColumnsVisibleIndex and SetColumnsCaption read pairs through it.
                    stubColumn.Tag = new[] { activeGridView.Columns[stubColumn.AbsoluteIndex + 1], activeGridView.Columns[stubColumn.AbsoluteIndex + 2] };
                    stubColumn.VisibleIndex = stubColumn.AbsoluteIndex;
                    this.stubCount++;
                }

                // Checkbox column: narrow, blank caption, centred header, and visible only when
                // the selected object can be included in the script.
                var updateColumn = activeGridView.Columns[UpdateColumn];
                if (updateColumn != null)
                {
                    updateColumn = activeGridView.Columns[UpdateColumn];
                    updateColumn.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;
                    updateColumn.ToolTip = CompareSR.ExcludeIncludeAll + GlossaryRes.Records.ToLower();
                    updateColumn.OptionsColumn.AllowSize = false;
                    updateColumn.OptionsColumn.AllowSort = DefaultBoolean.False;
                    updateColumn.Caption = " ";
                    updateColumn.Width = 25;
                    updateColumn.ColumnEdit = this.chkUpdateColumn;
                    updateColumn.Visible = this.ComparisonObject.CanIncludeInScript;
                    updateColumn.OptionsColumn.ShowInCustomizationForm = false;
                }

                // The checkbox column is pinned left only when there is more than one column
                // beyond the fixed block.
                updateColumn.Fixed = columnCount > fixedColumnCount + 1 ? FixedStyle.Left : FixedStyle.None;

                // Empty-column hiding runs with the current setting before the checkbox column is
                // registered with the view; unmodified-column hiding runs last, because it relies
                // on the visible indices set above.
                this.HideEmptyColumns(this.comparisonResultsControl.HideEmptyColumns);

                if (updateColumn != null)
                    activeGridView.AddCheckColumn(updateColumn);

                UpdateViewForHideUnmodifiedColumn();
            }
            finally
            {
                activeGridView.EndUpdate();
            }

            activeGridView.BestFitColumns();
        }

        /// <summary>
        /// Hook called once per data column with the table its values come from; the base does
        /// nothing.
        /// </summary>
        protected virtual void SetupCustomEditor(GridColumn gridColumn, TableRecords dbTable)
        {
            
        }

        /// <summary>
        /// First, for Source or Target grids, hides the side of each pair that has no data when
        /// hideColumns is true and shows it again when false; other states are untouched. Then it
        /// numbers visible indices: visible fixed columns first, then each stub followed by its
        /// visible members. Example for a Source grid hiding targets: K0=0, K1=1, S=2, A0=3, S=4,
        /// B0=5.
        /// </summary>
        private void UpdateColumnsVisibleIndex(bool hideColumns)
        {
            int columnsCount = this.view.Columns.Count;
            int fixedColumnsCount = this.virtualDataSource.FixedColumnsCount;
            var visibleColumnIndex = 0;

            for (int j = 0; j < columnsCount; j++)
            {
                GridColumn col = this.view.Columns[j];
                if (col.Caption == StubConst)
                {
                    var columns = (GridColumn[])col.Tag;

                    if (this.gridComparisonState == ComparisonState.Source)
                    {
                        columns[1].Visible = !hideColumns;
                    }
                    else if (this.gridComparisonState == ComparisonState.Target)
                    {
                        columns[0].Visible = !hideColumns;
                    }
                }
            }

            for (int j = 0; j < fixedColumnsCount; j++)
            {
                GridColumn currentColum = this.view.Columns[j];
                if (currentColum.Visible)
                {
                    currentColum.VisibleIndex = visibleColumnIndex++;
                }
            }

            for (int j = 0; j < columnsCount; j++)
            {
                GridColumn col = this.view.Columns[j];
                if (col.Caption == StubConst)
                {
                    var columns = (GridColumn[])col.Tag;
                    col.VisibleIndex = visibleColumnIndex++;
                    if (columns[0].Visible)
                    {
                        columns[0].VisibleIndex = visibleColumnIndex++;
                    }

                    if (columns[1].Visible)
                    {
                        columns[1].VisibleIndex = visibleColumnIndex++;
                    }
                }
            }
        }

        /// <summary>
        /// Captions are two lines: the name, then the data type in small grey markup. Fixed columns
        /// use the property descriptor at the same index. Pair columns consume descriptors two at a
        /// time in data-source order, in step with the stubs. In one-sided mode the remaining
        /// column gets a combined caption such as "Id / ID" when names or types differ, which sets
        /// captionChanged.
        /// </summary>
        private void SetColumnsCaption(bool hideColumns, out bool captionChanged)
        {
            captionChanged = false;
            bool equalitySourceOrTarget = hideColumns && (this.gridComparisonState == ComparisonState.Source || this.gridComparisonState == ComparisonState.Target);

            GridColumnCollection columnsCollection = this.view.Columns;
            PropertyDescriptorCollection properties = this.virtualDataSource.GetItemProperties(null);
            int dataSourceFixedCount = this.virtualDataSource.FixedColumnsCount;
            int dataSourceColumsIndex = dataSourceFixedCount;

            for (int i = 0; i < columnsCollection.Count; i++)
            {
                GridColumn column = this.view.Columns[i];
                if (i < dataSourceFixedCount)
                {
                    if (!IsInternalColumn(column))
                    {
                        var p = (VirtualDataSourcePropertyDescriptor)properties[i];
                        column.Caption = $"{p.Name}\r\n<color=#888888><size=-1>{p.OriginalColumnDataTypeName}</size></color>";
                    }
                    continue;
                }

                if (column.Caption == StubConst)
                {
                    var tag = (GridColumn[])column.Tag;
                    var sourceDataSource = (VirtualDataSourcePropertyDescriptor)properties[dataSourceColumsIndex];
                    var targetDataSource = (VirtualDataSourcePropertyDescriptor)properties[dataSourceColumsIndex + 1];

                    if (equalitySourceOrTarget)
                    {
                        string dataType;
                        if (sourceDataSource.OriginalColumnDataTypeName.Equals(targetDataSource.OriginalColumnDataTypeName))
                            dataType = sourceDataSource.OriginalColumnDataTypeName;
                        else
                        {
                            dataType =
                                $"{sourceDataSource.OriginalColumnDataTypeName} / {targetDataSource.OriginalColumnDataTypeName}";
                            captionChanged = true;
                        }
                        string name;
                        if (sourceDataSource.Name.Equals(targetDataSource.Name))
                            name = sourceDataSource.Name;
                        else
                        {
                            name = $"{sourceDataSource.Name} / {targetDataSource.Name}";
                            captionChanged = true;
                        }

                        string caption = $"{name}\r\n<color=#888888><size=-1>{dataType}</size></color>";
                        if (gridComparisonState == ComparisonState.Source)
                            tag[0].Caption = caption;
                        else if (gridComparisonState == ComparisonState.Target)
                            tag[1].Caption = caption;
                    }
                    else //display source and target from column
                    {
                        // In paired mode captionChanged is set when a column's current caption
                        // equals the bare name, meaning it is about to gain the type line.
                        if (sourceDataSource.Name.Equals(tag[0].Caption))
                            captionChanged = true;

                        tag[0].Caption = $"{sourceDataSource.Name}\r\n<color=#888888><size=-1>{sourceDataSource.OriginalColumnDataTypeName}</size></color>";

                        if (targetDataSource.Name.Equals(tag[1].Caption))
                            captionChanged = true;
                        tag[1].Caption = $"{targetDataSource.Name}\r\n<color=#888888><size=-1>{targetDataSource.OriginalColumnDataTypeName}</size></color>";
                    }
                    dataSourceColumsIndex += 2;
                }
            }
        }

        /// <summary>
        /// Sets each visible column's visible index back to its absolute index; the loop stops
        /// before the last column.
        /// </summary>
        private void RearrangeColumns()
        {
            if (this.ComparisonObject == null)
            {
                return;
            }

            this.view.BeginUpdate();
            try
            {
                for (int i = 0; i < this.view.Columns.Count - 1; i++)
                {
                    GridColumn column = this.view.Columns[i];
                    if (column.Visible && column.VisibleIndex != column.AbsoluteIndex)
                    {
                        column.VisibleIndex = column.AbsoluteIndex;
                    }
                }
            }
            finally

            {
                this.view.EndUpdate();
            }
        }

        /// <summary>
        /// Returns early with no option service or no grid control. Colours for differing cells
        /// come from the user option; header, arrow, absent and NULL colours come from the current
        /// skin, so StyleChanged and HandleOptionsChanged both reload them.
        /// </summary>
        private void RefreshSettings()
        {
            if (this.optionService == null || this.view.GridControl == null)
            {
                return;
            }

            var columnValue = (TextElement)this.optionService.GetValue(DataComparisonOptionGroup, DiffValueCellOption);
            this.diffBackColor = columnValue.BackColor;
            this.diffForeColor = columnValue.ForeColor;
            this.diffFontStyle = columnValue.FontStyle;
            this.acceptedBackColor = ServiceManager.VisualStyle.GetColor(SkinColors.DashboardContentBackgroundColor);
            this.rejectedBackColor = ServiceManager.VisualStyle.GetColor(SkinColors.DashboardTitleColor);
            this.noDataBackColor = ServiceManager.VisualStyle.GetColor(SkinColors.DashboardTitleBackgroundColor);
            this.noDataForeColor = ServiceManager.VisualStyle.GetColor(SkinColors.ContentTextColor);
            this.nullValueColor = ServiceManager.VisualStyle.GetColor(SkinColors.ButtonBorderDefaultColor);
        }

        

        #region draw grid elements

        /// <summary>
        /// Maps the integer value of each ComparisonState to its display name and an icon from the
        /// image provider; the status column shows its values through this editor.
        /// </summary>
        private RepositoryItemImageComboBox CreateRcmbStatus()
        {
            var rcmbStatus = new RepositoryItemImageComboBox {SmallImages = imageProvider.ImageList};

            rcmbStatus.Items.AddRange(
                new[]
                {
                    new ImageComboBoxItem(
                        CompareUtils.GetComparisonStateName(ComparisonState.Source), (int) ComparisonState.Source,
                        imageProvider.GetImageIndex(1840)),
                    new ImageComboBoxItem(
                        CompareUtils.GetComparisonStateName(ComparisonState.Target), (int) ComparisonState.Target,
                        imageProvider.GetImageIndex(1841)),
                    new ImageComboBoxItem(
                        CompareUtils.GetComparisonStateName(ComparisonState.Identical), (int) ComparisonState.Identical,
                        imageProvider.GetImageIndex(1839)),
                    new ImageComboBoxItem(
                        CompareUtils.GetComparisonStateName(ComparisonState.Different), (int) ComparisonState.Different,
                        imageProvider.GetImageIndex(1838))
                });
            rcmbStatus.GlyphAlignment = HorzAlignment.Center;
            return rcmbStatus;
        }

        /// <summary>
        /// The row status picks the drawing rule. isFocusedRow comes from the cell's own state
        /// flags and controls whether colours are overridden.
        /// </summary>
        private void DrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            bool isFocusedRow = (((GridCellInfo)e.Cell).State & GridRowCellState.Focused) != 0;
            var status = (ComparisonState)this.view.GetRowCellValue(e.RowHandle, StatusColumn);
            switch (status)
            {
                case ComparisonState.Target:
                case ComparisonState.Source:
                    // In a source-only row a DBNull in a source column is a real NULL and is
                    // printed highlighted, while a DBNull in a target column means there is no
                    // record and is hatched; target-only rows mirror this.
                    if (e.CellValue == DBNull.Value)
                    {
                        if (status == ComparisonState.Source)
                        {
                            if (this.IsSourceColumnRegardlessDirection(e.Column))
                            {
                                this.PaintCellForDeleted(e, true, isFocusedRow);
                                this.HighlightDifferentCell(e, isFocusedRow, true);
                                return;
                            }
                            this.DrawAbsentCell(e, isFocusedRow);
                            return;
                        }

                        if (this.IsSourceColumnRegardlessDirection(e.Column))
                        {
                            this.DrawAbsentCell(e, isFocusedRow);
                            return;
                        }
                        this.PaintCellForDeleted(e, true, isFocusedRow);
                        this.HighlightDifferentCell(e, isFocusedRow, true);
                        return;
                    }
                    // One-sided non-null values are highlighted with the difference foreground
                    // colour.
                    this.HighlightDifferentCell(e, isFocusedRow, false);
                    break;

                // Only columns flagged as differing are highlighted. A NULL is always printed, in
                // the lighter difference colour when its pair differs.
                case ComparisonState.Different:
                    bool isDiffCellColumn;
                    if (e.CellValue == DBNull.Value)
                    {
                        isDiffCellColumn = this.IsCellWithDifferentValue(e.Column, e.RowHandle);
                        this.PaintCellForDeleted(e, isDiffCellColumn, isFocusedRow);
                        if (isDiffCellColumn)
                        {
                            this.HighlightDifferentCell(e, isFocusedRow, true);
                        }
                    }
                    else
                    {
                        isDiffCellColumn = this.IsCellWithDifferentValue(e.Column, e.RowHandle);
                        if (isDiffCellColumn)
                        {
                            this.HighlightDifferentCell(e, isFocusedRow, false);
                        }
                    }
                    break;
                // Identical rows change only NULL cells, to grey "NULL" text.
                case ComparisonState.Identical:
                    if (e.CellValue == DBNull.Value)
                    {
                        this.PaintCellForDeleted(e, false, isFocusedRow);
                    }
                    break;
            }
        }

        /// <summary>
        /// The font style is always applied, and colours only outside the focused-row state. The
        /// background is darkened by 32 when the row is the view's focused row. keepForeColor is
        /// true for NULL cells so the colour set by PaintCellForDeleted is kept.
        /// </summary>
        private void HighlightDifferentCell(RowCellCustomDrawEventArgs e, bool isFocusedRow, bool keepForeColor = true)
        {
            e.Appearance.FontStyleDelta = diffFontStyle;
            if (!isFocusedRow)
            {
                e.Appearance.BackColor = this.view.FocusedRowHandle == e.RowHandle ? Devart.SytaTor.ColorExtensions.Dark(this.diffBackColor, 32f) : this.diffBackColor;
                if (!keepForeColor)
                {
                    e.Appearance.ForeColor = this.diffForeColor;
                }
            }
        }

        /// <summary>
        /// Marks a cell whose record does not exist with a faint diagonal hatch at alpha 30. In the
        /// focused row it first paints the normal background one pixel larger on each side, and a
        /// focus rectangle for the focused column, then hatches over a transparent background so
        /// the row colour shows. Handled stops the grid drawing text.
        /// </summary>
        private void DrawAbsentCell(RowCellCustomDrawEventArgs e, bool isFocusedRow)
        {
            if (this.view.FocusedRowHandle == e.RowHandle)
            {
                Rectangle bounds = e.Bounds;
                bounds.Inflate(1, 1);
                e.Appearance.DrawBackground(e.Cache, bounds);
                if (this.view.FocusedRowHandle == e.RowHandle && this.view.FocusedColumn == e.Column)
                {
                    e.Cache.Paint.DrawFocusRectangle(e.Cache.Graphics, bounds, e.Appearance.GetForeColor(), e.Appearance.GetBackColor());
                }
            }

            Skin skin = CommonSkins.GetSkin(this.view.GridControl.LookAndFeel);
            Color hatchColor = skin.Colors[CommonColors.WindowText];
            Color backColor = isFocusedRow || this.view.FocusedRowHandle == e.RowHandle ? Color.Transparent : skin.Colors[CommonColors.Window];
            using (var brush = new HatchBrush(HatchStyle.LightDownwardDiagonal, Color.FromArgb(30, hatchColor), backColor))
            {
                e.Cache.FillRectangle(brush, e.Bounds);
            }

            e.Handled = true;
        }

        /// <summary>
        /// Shows "NULL" at regular weight, overriding the difference font style; the colour changes
        /// only outside the focused row.
        /// </summary>
        private void PaintCellForDeleted(RowCellCustomDrawEventArgs e, bool isDifferentRecord, bool isFocusedRow = false)
        {
            e.DisplayText = "NULL";
            e.Appearance.FontStyleDelta = FontStyle.Regular;

            if (!isFocusedRow)
            {
                e.Appearance.ForeColor = isDifferentRecord ? diffForeColor.Light(50f) : nullValueColor;
            }
        }

        /// <summary>
        /// Skipped when one side is hidden in a Source or Target grid. The header is painted one
        /// pixel wider and its bounds are set back afterwards. The fill shifts one pixel left for
        /// the reverse direction and uses the hot colour while hovered, with the caption colour
        /// swapped and restored.
        /// </summary>
        private void DrawHeaderCell(ColumnHeaderCustomDrawEventArgs e, bool sourceToTarget)
        {
            if (this.comparisonResultsControl.HideEmptyColumns)
            {
                if (this.gridComparisonState == ComparisonState.Source ||
                    this.gridComparisonState == ComparisonState.Target)
                {
                    return;
                }
            }
            var bounds = e.Bounds;
            bounds.Width += 1;
            e.Info.Bounds = bounds;
            e.Painter.DrawObject(e.Info);
            Rectangle rect = sourceToTarget
                ? new Rectangle(bounds.X, bounds.Y, bounds.Width, bounds.Height - 1)
                : new Rectangle(bounds.X - 1, bounds.Y, bounds.Width, bounds.Height - 1);
            e.Cache.FillRectangle(e.Info.State == ObjectState.Hot ? rejectedBackColor : acceptedBackColor, rect);
            Color color = e.Appearance.ForeColor;
            if (e.Info.State == ObjectState.Hot)
                e.Appearance.ForeColor = noDataBackColor;
            StringPainter.Default.DrawString(e.Cache, e.Appearance, e.Info.Caption, e.Info.CaptionRect,
                TextOptions.DefaultOptionsCenteredWithEllipsis);
            foreach (DrawElementInfo info in e.Info.InnerElements)
                if (info.Visible)
                    ObjectPainter.DrawObject(e.Cache, info.ElementPainter, info.ElementInfo);
            e.Appearance.ForeColor = color;
            bounds.Width -= 1;
            e.Info.Bounds = bounds;
            e.Handled = true;
        }

        /// <summary>
        /// Draws a 5-pixel-wide triangle: for source-to-target its base runs down the left edge and
        /// its tip points right; otherwise the base is on the right border, one pixel in when
        /// Normal, and the tip points left. It is filled with the hot colour when this column is
        /// dragEnterColumn, and the smoothing mode is restored afterwards.
        /// </summary>
        private void DrawCentralHeaderCell(ColumnHeaderCustomDrawEventArgs e, bool sourceToTarget)
        {
            if (this.comparisonResultsControl.HideEmptyColumns)
            {
                if (this.gridComparisonState == ComparisonState.Source || this.gridComparisonState == ComparisonState.Target)
                {
                    return;
                }
            }

            e.Painter.DrawObject(e.Info);
            //Arrow has width 5.
            var borderWith = e.Info.State == ObjectState.Normal ? e.Bounds.Right - 1 : e.Bounds.Right;
            Point hotPoint = sourceToTarget
                ? new Point(e.Bounds.Location.X - 1, e.Bounds.Location.Y - 3)
                : new Point(borderWith, e.Bounds.Location.Y - 3);
            Point point2 = sourceToTarget
                ? new Point(e.Bounds.Location.X - 1, e.Bounds.Location.Y + e.Bounds.Height)
                : new Point(borderWith, e.Bounds.Bottom + 1);
            Point pointMiddle = sourceToTarget
                ? new Point(e.Bounds.Location.X - 1 + 5, e.Bounds.Height / 2)
                : new Point(borderWith - 5, e.Bounds.Height / 2);
            GraphicsCache cache = e.Cache;
            SmoothingMode oldMode = cache.SmoothingMode;
            cache.SmoothingMode = SmoothingMode.HighQuality;
            cache.FillPolygon(new[] { hotPoint, point2, pointMiddle }, e.Column == dragEnterColumn ? rejectedBackColor : acceptedBackColor);
            cache.DrawLines(new[] { hotPoint, pointMiddle, point2 }, noDataForeColor, 1);
            cache.SmoothingMode = oldMode;
            e.Handled = true;
        }
        #endregion

        #endregion

        /// <summary>
        /// Returns 0 with no data source or fewer columns than the fixed count; otherwise it counts
        /// hidden columns among the first FixedColumnsCount, which callers add to VisibleIndex.
        /// </summary>
        private int GetCountHiddenFixedColumns()
        {
            if (this.virtualDataSource == null || this.view.Columns.Count < this.virtualDataSource.FixedColumnsCount)
            {
                return 0;
            }

            var hiddenColumns = 0;
            for (var i = 0; i < this.virtualDataSource.FixedColumnsCount; i++)
            {
                if (!this.view.Columns[i].Visible)
                {
                    hiddenColumns++;
                }
            }

            return hiddenColumns;
        }

        /// <summary>
        /// Raised for both row check changes and group check toggles, passing the view's own event
        /// arguments.
        /// </summary>
        public event EventHandler GridCheckChanged;

        /// <summary>
        /// Raised with null arguments whenever focus or the focused cell changes.
        /// </summary>
        public event EventHandler LobDataChanged;

        private void OnSelectionChanged()
        {
            this.LobDataChanged?.Invoke(this, null);
        }

        /// <summary>
        /// Changes in other option groups are ignored; after a refresh, best fit runs because the
        /// font style can change column widths, and the grid repaints with the new colours.
        /// </summary>
        private void HandleOptionsChanged(object sender, OptionsChangedEventArgs e)
        {
            if (e.OptionGroupId != DataComparisonOptionGroup)
                return;

            this.RefreshSettings();
            this.view.BestFitColumns();
            this.view.GridControl?.Refresh();
        }

        /// <summary>
        /// Called by the style-service subscription once the service exists; the unregister method
        /// undoes it when the subscription handle is disposed.
        /// </summary>
        private void RegisterWindowsEventHandlers(IVisualStyleService styleService)
        {
            styleService.StyleChanged += StyleChanged;
        }

        private void UnregisterWindowsEventHandlers(IVisualStyleService styleService)
        {
            styleService.StyleChanged -= StyleChanged;
        }

        /// <summary>
        /// A skin change reloads the colours taken from the skin.
        /// </summary>
        private void StyleChanged(object sender, EventArgs e)
        {
            this.RefreshSettings();
        }

    }
}
