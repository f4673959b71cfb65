/*
 * Shows a resizable dialog that lists a database's tables in a grid with a "Linked" check column.
 * ShowForm sets the view model, which the rest of the class relies on: it resolves
 * LinkStaticDataViewModel from the service container for the link's provider, loads the rows
 * asynchronously and can preselect given tables. The user toggles links through the check column
 * or the row context menu. A cell-level behavior greys out the check cell when the row's
 * "LinkedEnabled" is false, and the menu hides its link item in that case. Apply commits through
 * the view model; the view model's Cancel runs whenever the form closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using Devart.Shell;
using Devart.Shell.Common.Utils;
using Devart.Shell.Controls;
using Devart.Shell.UI.XtraBars;
using Devart.Windows.Forms.XtraBars;
using DevExpress.XtraEditors;
using Devart.SytaTor.DbObjects;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraBars;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraLayout;
using DevExpress.Utils;

namespace Devart.SytaTor.SourceControl
{
    using System.Threading.Tasks;

    using DevExpress.Utils.Behaviors;
    using DevExpress.Utils.Behaviors.Common;

    internal class LinkStaticDataForm : SizeableDialog
    {
        private CheckEdit checkEdit;
        private LinkStaticDataViewModel viewModel;
        private IContainer components;
        private LayoutControl layoutControl;
        private LayoutControlGroup Root;
        private SimpleButton btApply;
        private SimpleButton btCancel;
        private CustomGridControl gcTables;
        private CheckColumnGridView gvTables;
        private SearchControl searchControl;
        private LayoutControlItem lciSearch;
        private LayoutControlItem lciTablesGrid;
        private LayoutControlItem lciCancel;
        private LayoutControlItem lciApply;
        private EmptySpaceItem emptySpaceItemBottom;
        private EmptySpaceItem emptySpaceItemTop;
        private PopupMenu popupMenuOnRow;
        private DBarButtonItem barButtonItemLinkUnlink;
        private DBarButtonItem barButtonItemRefresh;
        private BitmapBarManager barManager;
        private BarDockControl barDockControlTop;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;

        public LinkStaticDataForm()
        {
            InitializeComponent();
            // Runs after InitializeComponent so resource strings replace the designer's literal
            // texts.
            LoadControlsText();
            // Registered on this.Components, so the behavior manager is disposed with the form's
            // component container.
            new BehaviorManager(this.Components).Attach<DisabledCellBehavior>(this.gvTables, this.InitializeDisabledCellBehavior);

            this.checkEdit = new CheckEdit() { Text = string.Empty };
            this.checkEdit.Properties.GlyphAlignment = HorzAlignment.Center;
        }

        public async void ShowForm(IDatabaseToVersionControlLink link, IDatabase database, IEnumerable<IDbTable> tablesToSelect = null)
        {
            // Replaces the resource title set in the constructor, e.g. "<title> - Sales" for a
            // database named Sales.
            this.Text = SourceControlRes.LinkStaticDataForm_this_Text + " - " + database.Name;
            this.ViewModel = ServiceManager.GetContainer(link.ConnectionModel.Provider).Resolve<LinkStaticDataViewModel>();

            // ConfigureAwait(true) resumes on the UI thread, which the grid calls below need.
            await this.LoadData(link, database).ConfigureAwait(true);

            if (tablesToSelect != null)
            {
                // Forces the grid to build its rows from the freshly assigned data source before
                // rows are selected.
                this.gcTables.ForceInitialize();
                this.gvTables.BeginSelection();

                try 
                {
                    this.gvTables.ClearSelection();
                    foreach (var t in tablesToSelect)
                    {
                        // FindTable gives a list source index, which is negative when the table is
                        // absent. GetRowHandle converts it because sorting or searching changes
                        // row order in the view.
                        int listSourceRowIndex = this.ViewModel.FindTable(t.SchemaName, t.Name);
                        if (listSourceRowIndex >= 0)
                            this.gvTables.SelectRow(this.gvTables.GetRowHandle(listSourceRowIndex));
                    }
                }
                finally 
                {
                    // In finally, so selection batching ends even if a lookup throws.
                    this.gvTables.EndSelection();
                }
            }

        }

        private async Task LoadData(IDatabaseToVersionControlLink link, IDatabase database)
        {
            // The overlay covers the form and Apply stays disabled until loading finishes; the
            // finally block restores both on failure too.
            var handle = WaitOverlayControl.Show(this);
            this.btApply.Enabled = false;

            try
            {
                this.ViewModel.InitializeFrom(link, database);
                var gridControl = this.gcTables;

                gridControl.DataSource = await this.ViewModel.LoadData().ConfigureAwait(true);

                this.InitializeViewsAndColumns();
            }
            finally
            {
                this.btApply.Enabled = true;
                WaitOverlayControl.Close(ref handle);
            }
        }

        private void InitializeViewsAndColumns()
        {
            foreach (GridColumn gridColumn in this.gvTables.Columns)
            {
                gridColumn.OptionsColumn.AllowEdit = false;
                gridColumn.OptionsColumn.AllowMove = false;
                gridColumn.OptionsColumn.AllowSort = DefaultBoolean.True;
                gridColumn.OptionsColumn.AllowShowHide = false;
                // Zeroing both widths and then taking GetBestWidth makes each column's minimum fit
                // its content.
                gridColumn.MinWidth = 0; // to clear auto width
                gridColumn.Width = 0; // to clear auto width
                gridColumn.MinWidth = gridColumn.GetBestWidth();
            }

            GridColumn chColumn = this.gvTables.Columns["Linked"];
            this.gvTables.AddCheckColumn(chColumn);
            chColumn.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;
            chColumn.OptionsColumn.AllowSort = DefaultBoolean.False;
            chColumn.OptionsColumn.AllowEdit = true;
            // Fixes the check column at 20 pixels, scaled for the current DPI.
            chColumn.MaxWidth = chColumn.MinWidth = WinUtils.Scale(20);

            this.gvTables.Columns["Key"].Caption = SourceControlSR.StaticDataTableItem_KeyDisplayName;
            this.gvTables.Columns["Name"].Caption = SourceControlSR.StaticDataTableItem_TableDisplayName;
            // Owner is shown only when the server reports schema-name support.
            this.gvTables.Columns["Owner"].Visible = this.ViewModel.Database.ServerInformation.IsPropertySupported("SupportsSchemaName");
        }

        private void btApply_Click(object sender, EventArgs e)
        {
            // Setting DialogResult closes the modal dialog, which raises FormClosing.
            this.ViewModel.Apply();
            this.DialogResult = DialogResult.OK;
        }

        private void LinkStaticDataForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Runs on every close, whether from Apply, Cancel, Esc or the window frame.
            this.ViewModel.Cancel();
        }

        private void barButtonItemLinkUnlink_ItemClick(object sender, ItemClickEventArgs e)
        {
            GridColumn linkColumn = this.gvTables.Columns["Linked"];
            // Reads the focused row's current flag and writes its inverse through
            // SetCellCheckState. BeginUpdate and EndUpdate wrap the change so the view repaints
            // once.
            bool newValue = !(bool)this.gvTables.GetFocusedRowCellValue(linkColumn);
            this.gvTables.BeginUpdate();
            this.gvTables.SetCellCheckState(linkColumn, this.gvTables.FocusedRowHandle, newValue ? CheckState.Checked : CheckState.Unchecked);
            this.gvTables.EndUpdate();
        }

        private async void barButtonItemRefresh_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Reloads through the same path as ShowForm, with the overlay shown and Apply disabled
            // during the load.
            await this.LoadData(null, null);
        }

        private void popupMenuOnRow_BeforePopup(object sender, CancelEventArgs e)
        {
            // Rows whose "LinkedEnabled" is false get no link item in the menu. Other rows get the
            // Unlink caption when already linked, otherwise the Link caption.
            if ((bool)this.gvTables.GetFocusedRowCellValue("LinkedEnabled"))
            {
                this.barButtonItemLinkUnlink.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
                this.barButtonItemLinkUnlink.Caption = (bool)this.gvTables.GetFocusedRowCellValue("Linked") ? SourceControlSR.LinkStaticDataForm_barButtonItemUnlink_Caption : SourceControlRes.LinkStaticDataForm_barButtonItemLinkUnlink_Caption;
            }
            else
            {
                this.barButtonItemLinkUnlink.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            }
        }

        /// <summary>
        /// The container owns the bar manager and popup menu, so disposing it releases them.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: the search box top right filters gcTables, the grid fills the middle,
        /// and Apply and Cancel sit bottom right. Cancel is the form's CancelButton, so Esc closes
        /// with DialogResult.Cancel. The popup menu is bound to the grid.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.layoutControl = new LayoutControl();
            this.btApply = new SimpleButton();
            this.btCancel = new SimpleButton();
            this.gcTables = new CustomGridControl();
            this.gvTables = new CheckColumnGridView();
            this.barManager = new BitmapBarManager(this.components);
            this.barDockControlTop = new BarDockControl();
            this.barDockControlBottom = new BarDockControl();
            this.barDockControlLeft = new BarDockControl();
            this.barDockControlRight = new BarDockControl();
            this.barButtonItemLinkUnlink = new DBarButtonItem();
            this.barButtonItemRefresh = new DBarButtonItem();
            this.popupMenuOnRow = new DPopupMenu(this.components);
            this.searchControl = new SearchControl();
            this.Root = new LayoutControlGroup();
            this.lciSearch = new LayoutControlItem();
            this.lciTablesGrid = new LayoutControlItem();
            this.lciCancel = new LayoutControlItem();
            this.lciApply = new LayoutControlItem();
            this.emptySpaceItemBottom = new EmptySpaceItem();
            this.emptySpaceItemTop = new EmptySpaceItem();
            ((ISupportInitialize)this.layoutControl).BeginInit();
            this.layoutControl.SuspendLayout();
            ((ISupportInitialize)this.gcTables).BeginInit();
            this.gcTables.SuspendLayout();
            ((ISupportInitialize)this.gvTables).BeginInit();
            ((ISupportInitialize)this.barManager).BeginInit();
            ((ISupportInitialize)this.popupMenuOnRow).BeginInit();
            ((ISupportInitialize)this.searchControl.Properties).BeginInit();
            ((ISupportInitialize)this.Root).BeginInit();
            ((ISupportInitialize)this.lciSearch).BeginInit();
            ((ISupportInitialize)this.lciTablesGrid).BeginInit();
            ((ISupportInitialize)this.lciCancel).BeginInit();
            ((ISupportInitialize)this.lciApply).BeginInit();
            ((ISupportInitialize)this.emptySpaceItemBottom).BeginInit();
            ((ISupportInitialize)this.emptySpaceItemTop).BeginInit();
            this.SuspendLayout();
            // 
            // layoutControl
            // 
            this.layoutControl.AllowCustomization = false;
            this.layoutControl.Controls.Add(this.btApply);
            this.layoutControl.Controls.Add(this.btCancel);
            this.layoutControl.Controls.Add(this.gcTables);
            this.layoutControl.Controls.Add(this.searchControl);
            this.layoutControl.Dock = DockStyle.Fill;
            this.layoutControl.Location = new System.Drawing.Point(0, 0);
            this.layoutControl.Name = "layoutControl";
            this.layoutControl.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(2775, 202, 650, 400);
            this.layoutControl.OptionsFocus.EnableAutoTabOrder = false;
            this.layoutControl.Root = this.Root;
            this.layoutControl.Size = new System.Drawing.Size(684, 411);
            this.layoutControl.TabIndex = 0;
            this.layoutControl.Text = "layoutControl";
            // 
            // btApply
            // 
            this.btApply.AutoWidthInLayoutControl = true;
            this.btApply.Location = new System.Drawing.Point(518, 381);
            this.btApply.MinimumSize = new System.Drawing.Size(75, 0);
            this.btApply.Name = "btApply";
            this.btApply.Size = new System.Drawing.Size(75, 22);
            this.btApply.StyleController = this.layoutControl;
            this.btApply.TabIndex = 2;
            this.btApply.Text = "&Apply";
            this.btApply.Click += new EventHandler(this.btApply_Click);
            // 
            // btCancel
            // 
            this.btCancel.DialogResult = DialogResult.Cancel;
            this.btCancel.Location = new System.Drawing.Point(601, 381);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new System.Drawing.Size(75, 22);
            this.btCancel.StyleController = this.layoutControl;
            this.btCancel.TabIndex = 3;
            this.btCancel.Text = "Cancel";
            // 
            // gcTables
            // 
            this.gcTables.CurrentPageOffset = 0;
            this.gcTables.EditImmediatelly = false;
            this.gcTables.Location = new System.Drawing.Point(0, 36);
            this.gcTables.MainView = this.gvTables;
            this.gcTables.MenuManager = this.barManager;
            this.gcTables.Name = "gcTables";
            this.gcTables.PopupMenu = this.popupMenuOnRow;
            this.gcTables.Size = new System.Drawing.Size(684, 337);
            this.gcTables.TabIndex = 0;
            this.gcTables.UseDisabledStatePainter = false;
            this.gcTables.ViewCollection.AddRange(new BaseView[] { this.gvTables });
            // 
            // gvTables
            // 
            this.gvTables.AllowEditorNullInput = false;
            this.gvTables.AllowReorderingDuringCustomization = false;
            this.gvTables.AlwaysShowHint = true;
            this.gvTables.BestFitMaxColumnsCount = 0;
            this.gvTables.CustomizationHelpKeyword = "Devart.Shell.VisibleColumns";
            this.gvTables.DoubleClickSupressesClick = false;
            this.gvTables.GridControl = this.gcTables;
            this.gvTables.KeepSelection = false;
            this.gvTables.Name = "gvTables";
            this.gvTables.OptionsCustomization.AllowColumnMoving = false;
            this.gvTables.OptionsCustomization.AllowGroup = false;
            this.gvTables.OptionsMenu.EnableGroupPanelMenu = false;
            this.gvTables.OptionsView.ShowGroupPanel = false;
            this.gvTables.SimulateMultiCheck = true;
            this.gvTables.UseGdiPlusPainter = false;
            // 
            // barManager
            // 
            this.barManager.DockControls.Add(this.barDockControlTop);
            this.barManager.DockControls.Add(this.barDockControlBottom);
            this.barManager.DockControls.Add(this.barDockControlLeft);
            this.barManager.DockControls.Add(this.barDockControlRight);
            this.barManager.Form = this.gcTables;
            this.barManager.Items.AddRange(new BarItem[] { this.barButtonItemLinkUnlink, this.barButtonItemRefresh });
            this.barManager.MaxItemId = 2;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Manager = this.barManager;
            this.barDockControlTop.Size = new System.Drawing.Size(684, 0);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 337);
            this.barDockControlBottom.Manager = this.barManager;
            this.barDockControlBottom.Size = new System.Drawing.Size(684, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 0);
            this.barDockControlLeft.Manager = this.barManager;
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 337);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(684, 0);
            this.barDockControlRight.Manager = this.barManager;
            this.barDockControlRight.Size = new System.Drawing.Size(0, 337);
            // 
            // barButtonItemLinkUnlink
            // 
            this.barButtonItemLinkUnlink.Caption = "&Link";
            this.barButtonItemLinkUnlink.Id = 0;
            this.barButtonItemLinkUnlink.Name = "barButtonItemLinkUnlink";
            this.barButtonItemLinkUnlink.ItemClick += new ItemClickEventHandler(this.barButtonItemLinkUnlink_ItemClick);
            // 
            // barButtonItemRefresh
            // 
            this.barButtonItemRefresh.Caption = "&Refresh";
            this.barButtonItemRefresh.Id = 1;
            this.barButtonItemRefresh.Name = "barButtonItemRefresh";
            this.barButtonItemRefresh.ItemClick += new ItemClickEventHandler(this.barButtonItemRefresh_ItemClick);
            // 
            // popupMenuOnRow
            // 
            this.popupMenuOnRow.LinksPersistInfo.AddRange(new LinkPersistInfo[] {
                new LinkPersistInfo(this.barButtonItemLinkUnlink),
                new LinkPersistInfo(this.barButtonItemRefresh)});
            this.popupMenuOnRow.Manager = this.barManager;
            this.popupMenuOnRow.Name = "popupMenuOnRow";
            this.popupMenuOnRow.BeforePopup += new CancelEventHandler(this.popupMenuOnRow_BeforePopup);
            // 
            // searchControl
            // 
            this.searchControl.Client = this.gcTables;
            this.searchControl.Location = new System.Drawing.Point(399, 8);
            this.searchControl.Margin = new System.Windows.Forms.Padding(0);
            this.searchControl.Name = "searchControl";
            this.searchControl.Properties.Buttons.AddRange(new EditorButton[] {
                new ClearButton(),
                new SearchButton()});
            this.searchControl.Properties.Client = this.gcTables;
            this.searchControl.Size = new System.Drawing.Size(277, 20);
            this.searchControl.StyleController = this.layoutControl;
            this.searchControl.TabIndex = 1;
            // 
            // Root
            // 
            this.Root.EnableIndentsWithoutBorders = DefaultBoolean.True;
            this.Root.GroupBordersVisible = false;
            this.Root.Items.AddRange(new BaseLayoutItem[] {
                this.lciSearch,
                this.lciTablesGrid,
                this.lciCancel,
                this.lciApply,
                this.emptySpaceItemBottom,
                this.emptySpaceItemTop});
            this.Root.Name = "Root";
            this.Root.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 8, 8);
            this.Root.Size = new System.Drawing.Size(684, 411);
            this.Root.TextVisible = false;
            // 
            // lciSearch
            // 
            this.lciSearch.Control = this.searchControl;
            this.lciSearch.Location = new System.Drawing.Point(383, 0);
            this.lciSearch.Name = "lciSearch";
            this.lciSearch.Padding = new DevExpress.XtraLayout.Utils.Padding(16, 8, 0, 0);
            this.lciSearch.Size = new System.Drawing.Size(301, 20);
            this.lciSearch.TextSize = new System.Drawing.Size(0, 0);
            this.lciSearch.TextVisible = false;
            // 
            // lciTablesGrid
            // 
            this.lciTablesGrid.Control = this.gcTables;
            this.lciTablesGrid.Location = new System.Drawing.Point(0, 20);
            this.lciTablesGrid.Name = "lciTablesGrid";
            this.lciTablesGrid.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 8, 0);
            this.lciTablesGrid.Size = new System.Drawing.Size(684, 345);
            this.lciTablesGrid.TextSize = new System.Drawing.Size(0, 0);
            this.lciTablesGrid.TextVisible = false;
            // 
            // lciCancel
            // 
            this.lciCancel.Control = this.btCancel;
            this.lciCancel.Location = new System.Drawing.Point(593, 365);
            this.lciCancel.MaxSize = new System.Drawing.Size(91, 30);
            this.lciCancel.MinSize = new System.Drawing.Size(91, 30);
            this.lciCancel.Name = "lciCancel";
            this.lciCancel.Padding = new DevExpress.XtraLayout.Utils.Padding(8, 8, 8, 0);
            this.lciCancel.Size = new System.Drawing.Size(91, 30);
            this.lciCancel.SizeConstraintsType = SizeConstraintsType.Custom;
            this.lciCancel.TextSize = new System.Drawing.Size(0, 0);
            this.lciCancel.TextVisible = false;
            // 
            // lciApply
            // 
            this.lciApply.Control = this.btApply;
            this.lciApply.Location = new System.Drawing.Point(518, 365);
            this.lciApply.Name = "lciApply";
            this.lciApply.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 8, 0);
            this.lciApply.Size = new System.Drawing.Size(75, 30);
            this.lciApply.TextSize = new System.Drawing.Size(0, 0);
            this.lciApply.TextVisible = false;
            // 
            // emptySpaceItemBottom
            // 
            this.emptySpaceItemBottom.AllowHotTrack = false;
            this.emptySpaceItemBottom.Location = new System.Drawing.Point(0, 365);
            this.emptySpaceItemBottom.Name = "emptySpaceItemBottom";
            this.emptySpaceItemBottom.Size = new System.Drawing.Size(518, 30);
            this.emptySpaceItemBottom.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItemTop
            // 
            this.emptySpaceItemTop.AllowHotTrack = false;
            this.emptySpaceItemTop.Location = new System.Drawing.Point(0, 0);
            this.emptySpaceItemTop.Name = "emptySpaceItemTop";
            this.emptySpaceItemTop.Size = new System.Drawing.Size(383, 20);
            this.emptySpaceItemTop.TextSize = new System.Drawing.Size(0, 0);
            // 
            // LinkStaticDataForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btCancel;
            this.ClientSize = new System.Drawing.Size(684, 411);
            this.Controls.Add(this.layoutControl);
            this.MinimumSize = new System.Drawing.Size(700, 450);
            this.Name = "LinkStaticDataForm";
            this.Text = "Source Control Link Static Data";
            this.FormClosing += new FormClosingEventHandler(this.LinkStaticDataForm_FormClosing);
            ((ISupportInitialize)this.layoutControl).EndInit();
            this.layoutControl.ResumeLayout(false);
            ((ISupportInitialize)this.gcTables).EndInit();
            this.gcTables.ResumeLayout(false);
            this.gcTables.PerformLayout();
            ((ISupportInitialize)this.gvTables).EndInit();
            ((ISupportInitialize)this.barManager).EndInit();
            ((ISupportInitialize)this.popupMenuOnRow).EndInit();
            ((ISupportInitialize)this.searchControl.Properties).EndInit();
            ((ISupportInitialize)this.Root).EndInit();
            ((ISupportInitialize)this.lciSearch).EndInit();
            ((ISupportInitialize)this.lciTablesGrid).EndInit();
            ((ISupportInitialize)this.lciCancel).EndInit();
            ((ISupportInitialize)this.lciApply).EndInit();
            ((ISupportInitialize)this.emptySpaceItemBottom).EndInit();
            ((ISupportInitialize)this.emptySpaceItemTop).EndInit();
            this.ResumeLayout(false);
        }

        private void LoadControlsText()
        {
            this.layoutControl.Text = SourceControlRes.LinkStaticDataForm_layoutControl_Text;
            this.btCancel.Text = SourceControlRes.LinkStaticDataForm_btCancel_Text;
            this.btApply.Text = SourceControlRes.LinkStaticDataForm_btApply_Text;
            this.Text = SourceControlRes.LinkStaticDataForm_this_Text;
            this.barButtonItemLinkUnlink.Caption = SourceControlRes.LinkStaticDataForm_barButtonItemLinkUnlink_Caption;
            this.barButtonItemRefresh.Caption = SourceControlRes.LinkStaticDataForm_barButtonItemRefresh_Caption;
        }

        private void InitializeDisabledCellBehavior(DisabledCellBehavior behavior)
        {
            // Marks only the "Linked" cell disabled, looked up by the record's list source index,
            // when that record's "LinkedEnabled" is false.
            behavior.ProcessingCell += (sender, e) => e.Disabled = e.FieldName == "Linked" && !(bool)this.gvTables.GetListSourceRowCellValue(e.RecordId, "LinkedEnabled");
        }

        /// <summary>
        /// Null until ShowForm assigns it; the load, apply and closing handlers all dereference it.
        /// </summary>
        private LinkStaticDataViewModel ViewModel
        {
            get { return this.viewModel; }
            set { this.viewModel = value; }
        }
    }
}
