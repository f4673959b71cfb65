using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Devart.SytaTor;
using Devart.SytaTor.Documenter.ViewModel;
using Devart.Shell;
using Devart.Shell.Common.Utils;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace ConnectionSelection
{
  internal partial class SelectConnectionForm
  {
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.toolTipController = new DevExpress.Utils.ToolTipController(this.components);
      this.tlpButtonPanel = new System.Windows.Forms.TableLayoutPanel();
      this.gridMain = new DevExpress.XtraGrid.GridControl();
      this.gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
      this.colIncluded = new DevExpress.XtraGrid.Columns.GridColumn();
      this.repositoryIncluded = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
      this.colImage = new DevExpress.XtraGrid.Columns.GridColumn();
      this.repositoryImage = new DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit();
      this.colName = new DevExpress.XtraGrid.Columns.GridColumn();
      this.colStatus = new DevExpress.XtraGrid.Columns.GridColumn();
      this.colStatusImage = new DevExpress.XtraGrid.Columns.GridColumn();
      this.repositoryLoading = new DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit();
      this.repositoryEmpty = new DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit();
      this.btnManageConnections = new Devart.Shell.Controls.AutoSizeSimpleButton();
      this.btnConnect = new DevExpress.XtraEditors.SimpleButton();
      this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
      this.tlpButtonPanel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.gridMain)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryIncluded)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryImage)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryLoading)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryEmpty)).BeginInit();
      this.SuspendLayout();
      //
      // toolTipController
      //
      this.toolTipController.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(this.toolTipController_GetActiveObjectInfo);
      //
      // tlpButtonPanel
      //
      this.tlpButtonPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.tlpButtonPanel.ColumnCount = 4;
      this.tlpButtonPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.tlpButtonPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tlpButtonPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.tlpButtonPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.tlpButtonPanel.Controls.Add(this.gridMain, 0, 0);
      this.tlpButtonPanel.Controls.Add(this.btnManageConnections, 0, 1);
      this.tlpButtonPanel.Controls.Add(this.btnConnect, 2, 1);
      this.tlpButtonPanel.Controls.Add(this.btnCancel, 3, 1);
      this.tlpButtonPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tlpButtonPanel.Location = new System.Drawing.Point(8, 8);
      this.tlpButtonPanel.Margin = new System.Windows.Forms.Padding(0);
      this.tlpButtonPanel.Name = "tlpButtonPanel";
      this.tlpButtonPanel.RowCount = 2;
      this.tlpButtonPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tlpButtonPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tlpButtonPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      this.tlpButtonPanel.Size = new System.Drawing.Size(468, 265);
      this.tlpButtonPanel.TabIndex = 4;
      //
      // gridMain
      //
      this.tlpButtonPanel.SetColumnSpan(this.gridMain, 4);
      this.gridMain.Dock = System.Windows.Forms.DockStyle.Fill;
      this.gridMain.Location = new System.Drawing.Point(0, 0);
      this.gridMain.MainView = this.gridView;
      this.gridMain.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
      this.gridMain.Name = "gridMain";
      this.gridMain.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
			this.repositoryIncluded,
			this.repositoryImage,
			this.repositoryLoading,
			this.repositoryEmpty});
      this.gridMain.Size = new System.Drawing.Size(468, 232);
      this.gridMain.TabIndex = 4;
      this.gridMain.ToolTipController = this.toolTipController;
      this.gridMain.UseDisabledStatePainter = false;
      this.gridMain.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
			this.gridView});
      //
      // gridView
      //
      this.gridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
			this.colIncluded,
			this.colImage,
			this.colName,
			this.colStatus,
			this.colStatusImage});
      this.gridView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFullFocus;
      this.gridView.GridControl = this.gridMain;
      this.gridView.Name = "gridView";
      this.gridView.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.True;
      this.gridView.OptionsCustomization.AllowColumnMoving = false;
      this.gridView.OptionsCustomization.AllowFilter = false;
      this.gridView.OptionsCustomization.AllowGroup = false;
      this.gridView.OptionsCustomization.AllowSort = false;
      this.gridView.OptionsMenu.EnableColumnMenu = false;
      this.gridView.OptionsMenu.EnableFooterMenu = false;
      this.gridView.OptionsMenu.EnableGroupPanelMenu = false;
      this.gridView.OptionsMenu.ShowDateTimeGroupIntervalItems = false;
      this.gridView.OptionsMenu.ShowGroupSortSummaryItems = false;
      this.gridView.OptionsSelection.EnableAppearanceFocusedCell = false;
      this.gridView.OptionsView.AnimationType = DevExpress.XtraGrid.Views.Base.GridAnimationType.AnimateFocusedItem;
      this.gridView.OptionsView.GroupFooterShowMode = DevExpress.XtraGrid.Views.Grid.GroupFooterShowMode.Hidden;
      this.gridView.OptionsView.ShowColumnHeaders = false;
      this.gridView.OptionsView.ShowGroupPanel = false;
      this.gridView.OptionsView.ShowHorizontalLines = DevExpress.Utils.DefaultBoolean.False;
      this.gridView.OptionsView.ShowIndicator = false;
      this.gridView.OptionsView.ShowVerticalLines = DevExpress.Utils.DefaultBoolean.False;
      this.gridView.RowHeight = 24;
      this.gridView.ViewCaption = "Connections";
      this.gridView.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridView_CustomDrawCell);
      this.gridView.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.gridView_ShowingEditor);
      this.gridView.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.gridView_KeyPress);
      //
      // colIncluded
      //
      this.colIncluded.ColumnEdit = this.repositoryIncluded;
      this.colIncluded.FieldName = "Included";
      this.colIncluded.Name = "colIncluded";
      this.colIncluded.OptionsColumn.AllowSize = false;
      this.colIncluded.OptionsColumn.ShowCaption = false;
      this.colIncluded.Visible = true;
      this.colIncluded.VisibleIndex = 0;
      this.colIncluded.Width = 24;
      //
      // repositoryIncluded
      //
      this.repositoryIncluded.AutoHeight = false;
      this.repositoryIncluded.Name = "repositoryIncluded";
      this.repositoryIncluded.CheckedChanged += new System.EventHandler(this.repositoryIncluded_EditValueChanged);
      //
      // colImage
      //
      this.colImage.ColumnEdit = this.repositoryImage;
      this.colImage.FieldName = "Image";
      this.colImage.Name = "colImage";
      this.colImage.OptionsColumn.AllowEdit = false;
      this.colImage.OptionsColumn.AllowFocus = false;
      this.colImage.OptionsColumn.AllowMove = false;
      this.colImage.OptionsColumn.AllowSize = false;
      this.colImage.OptionsColumn.ShowCaption = false;
      this.colImage.Visible = true;
      this.colImage.VisibleIndex = 1;
      this.colImage.Width = 36;
      //
      // repositoryImage
      //
      this.repositoryImage.Name = "repositoryImage";
      //
      // colName
      //
      this.colName.Caption = "Name";
      this.colName.FieldName = "Name";
      this.colName.Name = "colName";
      this.colName.OptionsColumn.AllowEdit = false;
      this.colName.Visible = true;
      this.colName.VisibleIndex = 2;
      this.colName.Width = 233;
      //
      // colStatus
      //
      this.colStatus.FieldName = "Status";
      this.colStatus.Name = "colStatus";
      this.colStatus.OptionsColumn.AllowEdit = false;
      this.colStatus.Visible = true;
      this.colStatus.VisibleIndex = 3;
      this.colStatus.Width = 175;
      //
      // colStatusImage
      //
      this.colStatusImage.FieldName = "StatusImage";
      this.colStatusImage.Name = "colStatusImage";
      this.colStatusImage.OptionsColumn.AllowEdit = false;
      this.colStatusImage.OptionsColumn.AllowFocus = false;
      this.colStatusImage.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
      this.colStatusImage.OptionsColumn.AllowMove = false;
      this.colStatusImage.OptionsColumn.AllowSize = false;
      this.colStatusImage.Visible = true;
      this.colStatusImage.VisibleIndex = 4;
      this.colStatusImage.Width = 32;
      //
      // repositoryLoading
      //
      this.repositoryLoading.Name = "repositoryLoading";
      this.repositoryLoading.NullText = "n";
      //
      // repositoryEmpty
      //
      this.repositoryEmpty.Name = "repositoryEmpty";
      //
      // btnManageConnections
      //
      this.btnManageConnections.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
      this.btnManageConnections.AutoSizeType = Devart.Shell.Controls.AutoSizeType.None;
      this.btnManageConnections.Location = new System.Drawing.Point(0, 240);
      this.btnManageConnections.Margin = new System.Windows.Forms.Padding(0, 4, 4, 0);
      this.btnManageConnections.Name = "btnManageConnections";
      this.btnManageConnections.Size = new System.Drawing.Size(75, 25);
      this.btnManageConnections.TabIndex = 6;
      this.btnManageConnections.Text = "&Manage...";
      this.btnManageConnections.Click += new System.EventHandler(this.btnManageConnections_Click);
      //
      // btnConnect
      //
      this.btnConnect.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
      this.btnConnect.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.btnConnect.Enabled = false;
      this.btnConnect.Location = new System.Drawing.Point(250, 240);
      this.btnConnect.Margin = new System.Windows.Forms.Padding(4, 4, 4, 0);
      this.btnConnect.Name = "btnConnect";
      this.btnConnect.Size = new System.Drawing.Size(105, 25);
      this.btnConnect.TabIndex = 5;
      this.btnConnect.Text = "&Select";
      //
      // btnCancel
      //
      this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.Location = new System.Drawing.Point(363, 240);
      this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 4, 0, 0);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(105, 25);
      this.btnCancel.TabIndex = 7;
      this.btnCancel.Text = "Cancel";
      //
      // SelectConnectionForm
      //
      this.AcceptButton = this.btnConnect;
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      this.CancelButton = this.btnCancel;
      this.ClientSize = new System.Drawing.Size(484, 281);
      this.Controls.Add(this.tlpButtonPanel);
      this.KeyPreview = true;
      this.MinimumSize = new System.Drawing.Size(482, 302);
      this.Name = "SelectConnectionForm";
      this.Padding = new System.Windows.Forms.Padding(8);
      this.Text = "Select Connections";
      this.tlpButtonPanel.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.gridMain)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryIncluded)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryImage)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryLoading)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryEmpty)).EndInit();
      this.ResumeLayout(false);
    }

    private IContainer components;

    private ToolTipController toolTipController;
    private TableLayoutPanel tlpButtonPanel;
    private GridControl gridMain;
    private GridView gridView;
    private GridColumn colIncluded;
    private RepositoryItemCheckEdit repositoryIncluded;
    private GridColumn colName;
    private Devart.Shell.Controls.AutoSizeSimpleButton btnManageConnections;
    private DevExpress.XtraEditors.SimpleButton btnConnect;
    private DevExpress.XtraEditors.SimpleButton btnCancel;
    private GridColumn colImage;
    private RepositoryItemPictureEdit repositoryImage;
    private GridColumn colStatus;

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
        this.components.Dispose();
      base.Dispose(disposing);
    }

    private GridColumn colStatusImage;
    private RepositoryItemPictureEdit repositoryLoading;
    private RepositoryItemPictureEdit repositoryEmpty;

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void ApplyLocalization()
    {
	  this.colName.Caption = Devart.SytaTor.DocumenterRes.SelectConnectionForm_colName_Caption;
	  this.btnManageConnections.Text = Devart.SytaTor.DocumenterRes.SelectConnectionForm_btnManageConnections_Text;
	  this.btnConnect.Text = Devart.SytaTor.DocumenterRes.SelectConnectionForm_btnConnect_Text;
	  this.btnCancel.Text = Devart.SytaTor.DocumenterRes.SelectConnectionForm_btnCancel_Text;
	  this.Text = Devart.SytaTor.DocumenterRes.SelectConnectionForm_this_Text;
    }
  }
}
