/*
 * Hosts an editable DevExpress grid bound to the view model's Tasks, where each row picks a
 * project, a query, a task and an association type. AutoSuggest lookup editors ask the view model
 * for projects, then for queries of the focused row's project, then for tasks of its project and
 * query. Each request's task is kept in a field, so repeated typing reuses one request. Edit-value
 * and focus events drop the caches that depend on them, and EndEdit drops all three. Every cell
 * change or row deletion calls ViewModel.VnG.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.Utils.Menu;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Container;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using Devart.SytaTor;
using Devart.SytaTor.SourceControl.Views;
using Devart.SytaTor.SourceControl.ViewModels;
using Devart.Shell.Core.Controls;
using Devart.Shell.UI.XtraBars;

namespace SourceControlActions
{
    /// <summary>
    /// Grid where each row links the commit to one work item. Query suggestions depend on the row's
    /// project, and task suggestions depend on both project and query. Each suggestion list is
    /// cached in a task that is cleared when a value it depends on changes.
    /// </summary>
    internal class TfsAssociateTaskControl: XtraUserControl
    {
        private unL viewModel;
        /// <summary>
        /// Both dictionaries are keyed by field name and filled once in the constructor, and
        /// SetupColumns reads them; a column with any other field name keeps its default caption
        /// and editor.
        /// </summary>
        private Dictionary<string, string> columnCaptions;
        private Dictionary<string, RepositoryItem> columnEditors;
        /// <summary>
        /// A single instance is reused: OnPopupMenuShowing adds it to each menu, and OnGridKeyDown
        /// raises its Click for Ctrl+Delete.
        /// </summary>
        private readonly DXMenuItem deleteRowMenuItem;

        /// <summary>
        /// Each field holds a suggestion request that is running or finished; null means the next
        /// AutoSuggest starts a new request.
        /// </summary>
        private Task<ICollection> projectsTask;
        private Task<ICollection> queriesTask;
        private Task<ICollection> taskItemsTask;

        private IContainer components;
        private GridControl gcTasks;
        private TfsAssociateTaskGridView gvTasks;
        private RepositoryItemLookUpEdit riProject;
        private RepositoryItemLookUpEdit riQuery;
        private RepositoryItemLookUpEdit riTask;
        private RepositoryItemComboBox riAssociation;
        private BitmapBarManager barManager;
        private BarDockControl barDockControlTop;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;

        public TfsAssociateTaskControl()
        {
            InitializeComponent();
            // Field names must be set before captions and editors are built, because they are the
            // dictionary keys.
            InitializeFieldNames();
            InitializeColumnCaptions();
            InitializeColumnEditors();

            deleteRowMenuItem = new DXMenuItem
                {
                    Caption = SourceControlSR.TfsAssociateTaskControl_DeleteRowMenuItem_Caption,
                    Shortcut = Shortcut.CtrlDel
                };

            deleteRowMenuItem.Click += OnDeleteRowMenuItemClick;
        }

        public unL ViewModel
        {
            get { return viewModel; }
            set
            {
                // Reference check avoids rebinding the grid. Assigning null reaches
                // viewModel.Tasks and throws.
                if (ViewModel == value)
                    return;

                viewModel = value;
                // InitializeComponent defines no grid columns, so the visible columns that
                // SetupColumns walks come from binding this data source first.
                gcTasks.DataSource = viewModel.Tasks;
                SetupColumns();
            }
        }

        private string ProjectFieldName { get; set; }

        private string QueryFieldName { get; set; }

        private string TaskFieldName { get; set; }

        private string AssociationTypeFieldName { get; set; }

        public void EndEdit()
        {
            // If the active editor's value cannot be posted, the editor is closed instead so none
            // stays open.
            if (!gvTasks.PostEditor())
                gvTasks.CloseEditor();

            // Clearing the caches makes the next edit session fetch fresh suggestions.
            projectsTask = queriesTask = taskItemsTask = null;
        }

        private void InitializeFieldNames()
        {
            new bnY();

            // These strings must match property names of the items in viewModel.Tasks, because
            // SetupColumns compares them with each column's FieldName.
            ProjectFieldName = "Project";
            QueryFieldName = "Query";
            TaskFieldName = "TaskString";
            AssociationTypeFieldName = "AssociationTypeString";
        }

        private void InitializeColumnCaptions()
        {
            columnCaptions = new Dictionary<string, string>
                {
                    {ProjectFieldName, SourceControlSR.TfsAssociateTaskControl_ColumnProjectGridColumnName},
                    {QueryFieldName, SourceControlSR.TfsAssociateTaskControl_ColumnQueryGridColumnName},
                    {TaskFieldName, SourceControlSR.TfsAssociateTaskControl_ColumnTaskGridColumnName},
                    {AssociationTypeFieldName, SourceControlSR.TfsAssociateTaskControl_ColumnAssociationGridColumnName}
                };
        }

        private void InitializeColumnEditors()
        {
            columnEditors = new Dictionary<string, RepositoryItem>
                {
                    {ProjectFieldName, riProject},
                    {QueryFieldName, riQuery},
                    {TaskFieldName, riTask},
                    {AssociationTypeFieldName, riAssociation}
                };
        }

        private void SetupColumns()
        {
            // Rebinding starts with the new-item row shown, whatever OnCellValueChanged last set.
            gvTasks.OptionsView.NewItemRowPosition = NewItemRowPosition.Bottom;

            // Only columns that are visible at the time of binding are configured.
            foreach (GridColumn column in gvTasks.VisibleColumns.Cast<GridColumn>().ToArray())
            {
                string fieldName = column.FieldName;

                if (columnCaptions.ContainsKey(fieldName))
                    column.Caption = columnCaptions[fieldName];

                if (columnEditors.ContainsKey(fieldName))
                    column.ColumnEdit = columnEditors[fieldName];

                column.OptionsColumn.AllowShowHide = false;
                column.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
                column.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;

                // Width is reset to zero so GetBestWidth measures the content and caption instead
                // of the current width. The association column is then fixed at that width.
                column.MinWidth = 0;
                column.Width = 0;
                // MinWidth then keeps the user from narrowing a column below its measured content.
                column.MinWidth = column.GetBestWidth();

                if (fieldName == AssociationTypeFieldName)
                    column.MaxWidth = column.MinWidth;
            }

            // The association choices are reloaded from ViewModel.VnP on every rebinding, and
            // clearing first keeps a previous model's items from piling up.
            riAssociation.Items.Clear();
            riAssociation.Items.AddRange(ViewModel.VnP());
        }

        private void OnProjectAutoSuggest(object sender, LookUpEditAutoSuggestEventArgs e)
        {
            // A cached task is reused even while still running; it is only restarted when it
            // faulted or was canceled, so a failed lookup can be retried.
            if (projectsTask == null || projectsTask.Status.IsOneOf(TaskStatus.Faulted, TaskStatus.Canceled))
                projectsTask = ViewModel.vny(e.CancellationToken);

            // Every keystroke gets the same task, so one request serves them all; only the token
            // from the call that created it can cancel it.
            e.QuerySuggestions = projectsTask;
        }

        private void OnProjectEditValueChanged(object sender, EventArgs e)
        {
            // Changing the project makes the cached queries and tasks invalid.
            queriesTask = taskItemsTask = null;
        }

        private void OnQueryAutoSuggest(object sender, LookUpEditAutoSuggestEventArgs e)
        {
            // The cast assumes the Project cell holds a string or null; any other type throws
            // InvalidCastException.
            string value = (string)gvTasks.GetFocusedRowCellValue(ProjectFieldName);
            // Without a project there is nothing to query, so no suggestions are offered.
            if (string.IsNullOrEmpty(value))
                return;

            if (queriesTask == null || queriesTask.Status.IsOneOf(TaskStatus.Faulted, TaskStatus.Canceled))
                queriesTask = ViewModel.dnm(value, e.CancellationToken);

            e.QuerySuggestions = queriesTask;
        }

        private void OnQueryEditValueChanged(object sender, EventArgs e)
        {
            // Tasks depend on the query, so a new query drops only the cached tasks, and the
            // cached queries stay.
            taskItemsTask = null;
        }

        private void OnFocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            // Another row may have a different project and query, so their cached suggestions are invalid.
            queriesTask = taskItemsTask = null;
        }

        private void OnTaskAutoSuggest(object sender, LookUpEditAutoSuggestEventArgs e)
        {
            string project = (string)gvTasks.GetFocusedRowCellValue(ProjectFieldName);
            string query = (string)gvTasks.GetFocusedRowCellValue(QueryFieldName);

            if (string.IsNullOrEmpty(project) || string.IsNullOrEmpty(query))
                return;

            if (taskItemsTask == null || taskItemsTask.Status.IsOneOf(TaskStatus.Faulted, TaskStatus.Canceled))
                taskItemsTask = ViewModel.Rn6(query, project, e.CancellationToken);

            e.QuerySuggestions = taskItemsTask;
        }

        private void OnCellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            // The new-item row is hidden while the edited row has no task, so a row cannot be
            // added until the current one is complete.
            gvTasks.OptionsView.NewItemRowPosition = gvTasks.GetRowCellValue(e.RowHandle, TaskFieldName) == null ? NewItemRowPosition.None : NewItemRowPosition.Bottom;
            ViewModel.VnG();
        }

        private void OnPopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            // Clicks outside rows, such as on headers or empty space, get no menu at all.
            if (!e.HitInfo.InRow)
            {
                e.Allow = false;
                return;
            }

            (sender as GridView).FocusedRowHandle = e.HitInfo.RowHandle;

            // The new-item row is not a data row, so it gets no delete item.
            if ((sender as GridView).IsDataRow(e.HitInfo.RowHandle))
                e.Menu.Items.Add(deleteRowMenuItem);
        }

        private void OnDeleteRowMenuItemClick(object sender, EventArgs e)
        {
            // Deleting the last row could leave the new-item row hidden with no incomplete row
            // left, so it is shown again first.
            if (gvTasks.IsLastVisibleRow)
                gvTasks.OptionsView.NewItemRowPosition = NewItemRowPosition.Bottom;

            // The focused handle was set either by OnPopupMenuShowing or, for Ctrl+Delete, by
            // keyboard focus.
            gvTasks.DeleteRow(gvTasks.FocusedRowHandle);
            ViewModel.VnG();
        }

        private void OnGridKeyDown(object sender, KeyEventArgs e)
        {
            // Handles Ctrl+Delete for the focused data row through the same path as the menu item.
            if (e.KeyData == (Keys.Control | Keys.Delete) && gvTasks.IsDataRow(gvTasks.FocusedRowHandle))
                deleteRowMenuItem.GenerateClickEvent();
        }

        private void OnUpdateCurrentRowCanceled(object sender, EventArgs e)
        {
            // Canceling the edit of a new row leaves no incomplete row, so the new-item row is
            // brought back.
            gvTasks.OptionsView.NewItemRowPosition = NewItemRowPosition.Bottom;
        }

        private void OnValidatingEditor(object sender, BaseContainerValidateEditorEventArgs e)
        {
            // Only the task column is validated; its text must be accepted by bnY.mnA. A null
            // value is passed to it as null.
            if (gvTasks.FocusedColumn.FieldName != TaskFieldName)
                return;

            int id;
            // The id output is discarded, and only the boolean result decides whether the value is
            // accepted.
            e.Valid = bnY.mnA(e.Value?.ToString(), out id);
        }

        protected override void Dispose(bool disposing)
        {
            // barManager was created with components as its container, so it is disposed along
            // with it.
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Every component is put in BeginInit and SuspendLayout before its properties are set and
        /// gets EndInit and ResumeLayout at the end, so the settings are applied as one batch.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            gcTasks = new GridControl();
            gvTasks = new TfsAssociateTaskGridView();
            barManager = new BitmapBarManager(components);
            barDockControlTop = new BarDockControl();
            barDockControlBottom = new BarDockControl();
            barDockControlLeft = new BarDockControl();
            barDockControlRight = new BarDockControl();
            riProject = new RepositoryItemLookUpEdit();
            riQuery = new RepositoryItemLookUpEdit();
            riTask = new RepositoryItemLookUpEdit();
            riAssociation = new RepositoryItemComboBox();
            ((ISupportInitialize)gcTasks).BeginInit();
            gcTasks.SuspendLayout();
            ((ISupportInitialize)gvTasks).BeginInit();
            ((ISupportInitialize)barManager).BeginInit();
            ((ISupportInitialize)riProject).BeginInit();
            ((ISupportInitialize)riQuery).BeginInit();
            ((ISupportInitialize)riTask).BeginInit();
            ((ISupportInitialize)riAssociation).BeginInit();
            SuspendLayout();

            gcTasks.Dock = DockStyle.Fill;
            gcTasks.Location = new Point(0, 0);
            gcTasks.MainView = gvTasks;
            gcTasks.Margin = new Padding(0);
            gcTasks.MenuManager = barManager;
            gcTasks.Name = "gcTasks";
            gcTasks.RepositoryItems.AddRange(new RepositoryItem[] { riProject, riQuery, riTask, riAssociation });
            gcTasks.Size = new Size(508, 301);
            gcTasks.TabIndex = 0;
            gcTasks.ViewCollection.AddRange(new BaseView[] { gvTasks });

            gvTasks.GridControl = gcTasks;
            gvTasks.Name = "gvTasks";
            gvTasks.OptionsCustomization.AllowColumnMoving = false;
            gvTasks.OptionsCustomization.AllowFilter = false;
            gvTasks.OptionsCustomization.AllowGroup = false;
            gvTasks.OptionsCustomization.AllowQuickHideColumns = false;
            gvTasks.OptionsMenu.EnableGroupPanelMenu = false;
            gvTasks.OptionsView.NewItemRowPosition = NewItemRowPosition.Bottom;
            gvTasks.OptionsView.ShowGroupPanel = false;
            gvTasks.PopupMenuShowing += OnPopupMenuShowing;
            gvTasks.CellValueChanged += OnCellValueChanged;
            gvTasks.FocusedRowChanged += OnFocusedRowChanged;
            gvTasks.KeyDown += OnGridKeyDown;
            gvTasks.UpdateCurrentRowCanceled += OnUpdateCurrentRowCanceled;
            gvTasks.ValidatingEditor += OnValidatingEditor;

            barManager.DockControls.Add(barDockControlTop);
            barManager.DockControls.Add(barDockControlBottom);
            barManager.DockControls.Add(barDockControlLeft);
            barManager.DockControls.Add(barDockControlRight);
            barManager.Form = gcTasks;
            barManager.MaxItemId = 0;

            barDockControlTop.CausesValidation = false;
            barDockControlTop.Dock = DockStyle.Top;
            barDockControlTop.Location = new Point(0, 0);
            barDockControlTop.Size = new Size(508, 0);

            barDockControlBottom.CausesValidation = false;
            barDockControlBottom.Dock = DockStyle.Bottom;
            barDockControlBottom.Location = new Point(0, 301);
            barDockControlBottom.Size = new Size(508, 0);

            barDockControlLeft.CausesValidation = false;
            barDockControlLeft.Dock = DockStyle.Left;
            barDockControlLeft.Location = new Point(0, 0);
            barDockControlLeft.Size = new Size(0, 301);

            barDockControlRight.CausesValidation = false;
            barDockControlRight.Dock = DockStyle.Right;
            barDockControlRight.Location = new Point(508, 0);
            barDockControlRight.Size = new Size(0, 301);

            riProject.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
            riProject.Name = "riProject";
            riProject.NullText = string.Empty;
            riProject.SearchMode = SearchMode.AutoSuggest;
            riProject.ShowFooter = false;
            riProject.AutoSuggest += OnProjectAutoSuggest;
            riProject.EditValueChanged += OnProjectEditValueChanged;

            riQuery.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
            riQuery.Name = "riQuery";
            riQuery.NullText = string.Empty;
            riQuery.SearchMode = SearchMode.AutoSuggest;
            riQuery.ShowFooter = false;
            riQuery.AutoSuggest += OnQueryAutoSuggest;
            riQuery.EditValueChanged += OnQueryEditValueChanged;

            riTask.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
            riTask.Name = "riTask";
            riTask.NullText = string.Empty;
            riTask.SearchMode = SearchMode.AutoSuggest;
            riTask.ShowFooter = false;
            riTask.AutoSuggest += OnTaskAutoSuggest;

            riAssociation.AutoHeight = false;
            riAssociation.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
            riAssociation.Name = "riAssociation";
            riAssociation.TextEditStyle = TextEditStyles.HideTextEditor;

            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(gcTasks);
            Margin = new Padding(0);
            Name = "TfsAssociateTaskControl";
            Size = new Size(508, 301);
            ((ISupportInitialize)gcTasks).EndInit();
            gcTasks.ResumeLayout(false);
            ((ISupportInitialize)gvTasks).EndInit();
            ((ISupportInitialize)barManager).EndInit();
            ((ISupportInitialize)riProject).EndInit();
            ((ISupportInitialize)riQuery).EndInit();
            ((ISupportInitialize)riTask).EndInit();
            ((ISupportInitialize)riAssociation).EndInit();
            ResumeLayout(false);
        }
    }
}
