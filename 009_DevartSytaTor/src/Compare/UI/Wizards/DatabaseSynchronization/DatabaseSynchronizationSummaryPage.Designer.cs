namespace Devart.SytaTor.Compare.UI.Wizards.DatabaseSynchronization
{
    partial class DatabaseSynchronizationSummaryPage<TComparisonObject>
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private Devart.Windows.Forms.XtraTab.DXtraTabControl tabControl;
        private DevExpress.XtraTab.XtraTabPage tpActionPlan;
        private DevExpress.XtraTab.XtraTabPage tpWarnings;
        private Devart.Windows.Forms.Utils.DToolTipController toolTipController;
        private DevExpress.XtraEditors.LabelControl lbSyncObjectsInfo;

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tabControl = new Devart.Windows.Forms.XtraTab.DXtraTabControl();
            this.tpActionPlan = new DevExpress.XtraTab.XtraTabPage();
            this.planGrid = new DevExpress.XtraGrid.GridControl();
            this.planView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.toolTipController = new Devart.Windows.Forms.Utils.DToolTipController(this.components);
            this.tlpHeaderPanel = new System.Windows.Forms.TableLayoutPanel();
            this.lbPlanHeader = new DevExpress.XtraEditors.LabelControl();
            this.edFilter = new Devart.Shell.Controls.FilterEdit();
            this.btnCollapse = new DevExpress.XtraEditors.SimpleButton();
            this.btnExpand = new DevExpress.XtraEditors.SimpleButton();
            this.tpWarnings = new DevExpress.XtraTab.XtraTabPage();
            this.lbxWarnings = new Devart.Windows.Forms.XtraEditors.DListBoxControl();
            this.lbWarningHeader = new DevExpress.XtraEditors.LabelControl();
            this.lbSyncObjectsInfo = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.tabControl)).BeginInit();
            this.tabControl.SuspendLayout();
            this.tpActionPlan.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.planGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.planView)).BeginInit();
            this.tlpHeaderPanel.SuspendLayout();
            this.tpWarnings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lbxWarnings)).BeginInit();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Location = new System.Drawing.Point(8, 8);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedTabPage = this.tpActionPlan;
            this.tabControl.Size = new System.Drawing.Size(587, 371);
            this.tabControl.TabIndex = 0;
            this.tabControl.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
                                                                                       this.tpActionPlan,
                                                                                       this.tpWarnings});
            this.tabControl.SelectedPageChanging += new DevExpress.XtraTab.TabPageChangingEventHandler(this.tabControl_SelectedPageChanging);
            // 
            // tpActionPlan
            // 
            this.tpActionPlan.Controls.Add(this.planGrid);
            this.tpActionPlan.Controls.Add(this.tlpHeaderPanel);
            this.tpActionPlan.Name = "tpActionPlan";
            this.tpActionPlan.Padding = new System.Windows.Forms.Padding(8);
            this.tpActionPlan.Size = new System.Drawing.Size(581, 340);
            this.tpActionPlan.Text = "Action &Plan";
            this.tpActionPlan.Tooltip = "Action Plan";
            // 
            // planGrid
            // 
            this.planGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.planGrid.Location = new System.Drawing.Point(8, 40);
            this.planGrid.MainView = this.planView;
            this.planGrid.Name = "planGrid";
            this.planGrid.Size = new System.Drawing.Size(565, 292);
            this.planGrid.TabIndex = 0;
            this.planGrid.ToolTipController = this.toolTipController;
            this.planGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
                                                                                                     this.planView});
            // 
            // planView
            // 
            this.planView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            this.planView.GridControl = this.planGrid;
            this.planView.GroupFormat = "[#image] {1}";
            this.planView.Name = "planView";
            this.planView.OptionsBehavior.CopyToClipboardWithColumnHeaders = false;
            this.planView.OptionsBehavior.Editable = false;
            this.planView.OptionsFind.AllowFindPanel = false;
            this.planView.OptionsNavigation.UseTabKey = false;
            this.planView.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.planView.OptionsSelection.EnableAppearanceFocusedRow = false;
            this.planView.OptionsSelection.MultiSelect = true;
            this.planView.OptionsView.ShowColumnHeaders = false;
            this.planView.OptionsView.AllowHtmlDrawGroups = true;
            this.planView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.ShowOnlyInFilterEditor;
            this.planView.OptionsView.ShowGroupPanel = false;
            this.planView.OptionsView.ShowHorizontalLines = DevExpress.Utils.DefaultBoolean.False;
            this.planView.OptionsView.ShowIndicator = false;
            this.planView.OptionsView.ShowVerticalLines = DevExpress.Utils.DefaultBoolean.False;
            this.planView.ShowGridMenu += new DevExpress.XtraGrid.Views.Grid.GridMenuEventHandler(this.planView_ShowGridMenu);
            this.planView.KeyUp += new System.Windows.Forms.KeyEventHandler(this.planView_KeyUp);
            // 
            // tlpHeaderPanel
            // 
            this.tlpHeaderPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tlpHeaderPanel.ColumnCount = 4;
            this.tlpHeaderPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpHeaderPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpHeaderPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.tlpHeaderPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this.tlpHeaderPanel.Controls.Add(this.lbPlanHeader, 0, 0);
            this.tlpHeaderPanel.Controls.Add(this.edFilter, 1, 0);
            this.tlpHeaderPanel.Controls.Add(this.btnCollapse, 3, 0);
            this.tlpHeaderPanel.Controls.Add(this.btnExpand, 2, 0);
            this.tlpHeaderPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.tlpHeaderPanel.Location = new System.Drawing.Point(8, 8);
            this.tlpHeaderPanel.Margin = new System.Windows.Forms.Padding(0);
            this.tlpHeaderPanel.Name = "tlpHeaderPanel";
            this.tlpHeaderPanel.RowCount = 1;
            this.tlpHeaderPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpHeaderPanel.Size = new System.Drawing.Size(565, 32);
            this.tlpHeaderPanel.TabIndex = 0;
            // 
            // lbPlanHeader
            // 
            this.lbPlanHeader.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lbPlanHeader.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.lbPlanHeader.Location = new System.Drawing.Point(0, 8);
            this.lbPlanHeader.Margin = new System.Windows.Forms.Padding(0);
            this.lbPlanHeader.Name = "lbPlanHeader";
            this.lbPlanHeader.Size = new System.Drawing.Size(347, 16);
            this.lbPlanHeader.TabIndex = 0;
            this.lbPlanHeader.Text = "The synchronization actions in the order in which they occur.";
            // 
            // edFilter
            // 
            this.edFilter.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.edFilter.Location = new System.Drawing.Point(359, 5);
            this.edFilter.Margin = new System.Windows.Forms.Padding(12, 0, 8, 0);
            this.edFilter.Name = "edFilter";
            this.edFilter.ShowCount = true;
            this.edFilter.Size = new System.Drawing.Size(146, 22);
            this.edFilter.TabIndex = 1;
            this.edFilter.ApplyFilter += new System.EventHandler<Devart.Windows.Forms.Data.ApplyFilterEventArgs>(this.edFilter_ApplyFilter);
            // 
            // btnCollapse
            // 
            this.btnCollapse.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.btnCollapse.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.btnCollapse.Location = new System.Drawing.Point(541, 4);
            this.btnCollapse.Margin = new System.Windows.Forms.Padding(0);
            this.btnCollapse.Name = "btnCollapse";
            this.btnCollapse.Size = new System.Drawing.Size(24, 24);
            this.btnCollapse.TabIndex = 2;
            this.btnCollapse.Click += new System.EventHandler(this.miCollapseAll_Click);
            // 
            // btnExpand
            // 
            this.btnExpand.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.btnExpand.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.btnExpand.Location = new System.Drawing.Point(513, 4);
            this.btnExpand.Margin = new System.Windows.Forms.Padding(0);
            this.btnExpand.Name = "btnExpand";
            this.btnExpand.Size = new System.Drawing.Size(24, 24);
            this.btnExpand.TabIndex = 3;
            this.btnExpand.Click += new System.EventHandler(this.miExpandAll_Click);
            // 
            // tpWarnings
            // 
            this.tpWarnings.Controls.Add(this.lbxWarnings);
            this.tpWarnings.Controls.Add(this.lbWarningHeader);
            this.tpWarnings.Name = "tpWarnings";
            this.tpWarnings.Padding = new System.Windows.Forms.Padding(8);
            this.tpWarnings.Size = new System.Drawing.Size(535, 340);
            this.tpWarnings.Text = "&Warnings";
            this.tpWarnings.Tooltip = "Warnings";
            // 
            // lbxWarnings
            // 
            this.lbxWarnings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbxWarnings.Location = new System.Drawing.Point(8, 40);
            this.lbxWarnings.Name = "lbxWarnings";
            this.lbxWarnings.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lbxWarnings.Size = new System.Drawing.Size(519, 292);
            this.lbxWarnings.TabIndex = 1;
            this.lbxWarnings.DrawItem += new DevExpress.XtraEditors.ListBoxDrawItemEventHandler(this.lbxWarnings_DrawItem);
            this.lbxWarnings.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.lbxWarnings_MeasureItem);
            this.lbxWarnings.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lbxWarnings_KeyDown);
            // 
            // lbWarningHeader
            // 
            this.lbWarningHeader.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
            this.lbWarningHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.lbWarningHeader.Location = new System.Drawing.Point(8, 8);
            this.lbWarningHeader.Name = "lbWarningHeader";
            this.lbWarningHeader.Size = new System.Drawing.Size(519, 32);
            this.lbWarningHeader.TabIndex = 0;
            this.lbWarningHeader.Text = "Please view carefully the following warnings. They can affect the synchronization.";
            // 
            // lbSyncObjectsInfo
            // 
            this.lbSyncObjectsInfo.AllowHtmlString = true;
            this.lbSyncObjectsInfo.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lbSyncObjectsInfo.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.lbSyncObjectsInfo.Location = new System.Drawing.Point(370, 6);
            this.lbSyncObjectsInfo.Name = "lbSyncObjectsInfo";
            this.lbSyncObjectsInfo.Size = new System.Drawing.Size(265, 16);
            this.lbSyncObjectsInfo.TabIndex = 0;
            this.lbSyncObjectsInfo.Text = "<b>{0}</b> of <b>{1}</b> objects included in synchronization";
            // 
            // DatabaseSynchronizationSummaryPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lbSyncObjectsInfo);
            this.Controls.Add(this.tabControl);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "DatabaseSynchronizationSummaryPage";
            this.Padding = new System.Windows.Forms.Padding(8);
            this.Size = new System.Drawing.Size(603, 387);
            ((System.ComponentModel.ISupportInitialize)(this.tabControl)).EndInit();
            this.tabControl.ResumeLayout(false);
            this.tpActionPlan.ResumeLayout(false);
            this.tpActionPlan.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.planGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.planView)).EndInit();
            this.tlpHeaderPanel.ResumeLayout(false);
            this.tlpHeaderPanel.PerformLayout();
            this.tpWarnings.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.lbxWarnings)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private DevExpress.XtraGrid.GridControl planGrid;
        private DevExpress.XtraGrid.Views.Grid.GridView planView;
        private Devart.Shell.Controls.FilterEdit edFilter;
        private System.Windows.Forms.TableLayoutPanel tlpHeaderPanel;
        private DevExpress.XtraEditors.LabelControl lbPlanHeader;
        private readonly DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox actionsEdit;
        private readonly DevExpress.XtraGrid.Menu.GridViewMenu planMenu;
        private readonly DevExpress.Utils.Menu.DXMenuItem miExpandAll;
        private readonly DevExpress.Utils.Menu.DXMenuItem miCollapseAll;
        private DevExpress.XtraEditors.LabelControl lbWarningHeader;
        private Devart.Windows.Forms.XtraEditors.DListBoxControl lbxWarnings;
        private DevExpress.XtraEditors.SimpleButton btnCollapse;
        private DevExpress.XtraEditors.SimpleButton btnExpand;
    }
}
