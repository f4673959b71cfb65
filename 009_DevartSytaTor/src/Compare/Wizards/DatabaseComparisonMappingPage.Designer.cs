using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.ViewInfo;
using Devart.Shell;
using Devart.Shell.Controls;
using Devart.Shell.Wizards;
using Devart.Shell.Common.Utils;
using Devart.SytaTor.DbObjects;
using Devart.SytaTor;
using Devart.SytaTor.Utils;
using Devart.SytaTor.Compare;
using Devart.SytaTor.Compare.Model;
using Devart.Shell.UI.XtraBars;
using Devart.Windows.Forms.XtraBars;
using Devart.Windows.Forms.Utils;
using Devart.Windows.Forms.XtraEditors;
using Devart.Windows.Forms.Data;
using DevExpress.XtraBars;
using Devart.Windows.Forms.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;

namespace Devart.SytaTor.Compare.Wizards
{
  #region class DatabaseComparisonMappingPage

  public partial class DatabaseComparisonMappingPage : WizardPage
  {
    protected virtual void InitializeComponent()
    {
      components = new Container();
      toolBar = new DBar();
      biFilter = new DBarSubItem();
      biFilterAll = new DBarButtonItem();
      biFilterValid = new DBarButtonItem();
      biFilterInvalid = new DBarButtonItem();
      biFilterAutoMapped = new DBarButtonItem();
      biFilterUserMapped = new DBarButtonItem();
      biFilterFullyMapped = new DBarButtonItem();
      biFilterPartiallyMapped = new DBarButtonItem();
      biFilterIncluded = new DBarButtonItem();
      biFilterExcluded = new DBarButtonItem();
      biRefresh = new DBarButtonItem();
      biMapTables = new DBarButtonItem();
      biUnmapTables = new DBarButtonItem();
      biRestore = new DBarButtonItem();
      barManager = new BitmapBarManager(components);
      barDockControl1 = new DevExpress.XtraBars.BarDockControl();
      barDockControl2 = new DevExpress.XtraBars.BarDockControl();
      barDockControl3 = new DevExpress.XtraBars.BarDockControl();
      barDockControl4 = new DevExpress.XtraBars.BarDockControl();
      edFilter = new FilterEdit();
      gridView = new CheckColumnGridView();
      gridControl = new CustomGridControl();
      toolTipController = new DToolTipController(components);
      lbLoading = new LabelControl();
      tlpLayout = new TableLayoutPanel();
      progressBar = new DProgressBarControl();
      lbMessage = new LabelControl();
      lbHiddenObjects = new LabelControl();
      ((System.ComponentModel.ISupportInitialize)(barManager)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(gridView)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(gridControl)).BeginInit();
      tlpLayout.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(progressBar.Properties)).BeginInit();
      gridControl.SuspendLayout();
      SuspendLayout();

      //
      // toolBar
      //
      toolBar.BarName = "toolBar";
      toolBar.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Top;
      toolBar.DockCol = 0;
      toolBar.DockRow = 0;
      toolBar.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
      toolBar.LinksPersistInfo.AddRange(new LinkPersistInfo[] {new LinkPersistInfo(biFilter), new LinkPersistInfo(biRefresh), new LinkPersistInfo(biMapTables, true), new LinkPersistInfo(biUnmapTables), new LinkPersistInfo(biRestore)});
      toolBar.OptionsBar.AllowQuickCustomization = false;
      toolBar.OptionsBar.DisableClose = true;
      toolBar.OptionsBar.DisableCustomization = true;
      toolBar.OptionsBar.DrawDragBorder = false;
      toolBar.OptionsBar.UseWholeRow = true;

      //
      // biFilter
      //
      biFilter.Id = 4;
      ((DevExpress.XtraBars.BarLinkContainerItem)biFilter).LinksPersistInfo.AddRange(new LinkPersistInfo[] {new LinkPersistInfo(biFilterAll), new LinkPersistInfo(biFilterValid, true), new LinkPersistInfo(biFilterInvalid), new LinkPersistInfo(biFilterAutoMapped, true), new LinkPersistInfo(biFilterUserMapped), new LinkPersistInfo(biFilterFullyMapped, true), new LinkPersistInfo(biFilterPartiallyMapped), new LinkPersistInfo(biFilterIncluded, true), new LinkPersistInfo(biFilterExcluded)});
      biFilter.Name = "biFilter";
      biFilter.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;

      //
      // biFilterAll
      //
      biFilterAll.Caption = "&All";
      biFilterAll.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
      biFilterAll.Down = true;
      biFilterAll.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
      biFilterAll.Id = 5;
      biFilterAll.Name = "biFilterAll";
      biFilterAll.ItemClick += biFilter_Click;

      //
      // biFilterValid
      //
      biFilterValid.Caption = "&Valid Mappings";
      biFilterValid.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
      biFilterValid.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
      biFilterValid.Id = 6;
      biFilterValid.Name = "biFilterValid";
      biFilterValid.ItemClick += biFilter_Click;

      //
      // biFilterInvalid
      //
      biFilterInvalid.Caption = "I&nvalid Mappings";
      biFilterInvalid.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
      biFilterInvalid.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
      biFilterInvalid.Id = 7;
      biFilterInvalid.Name = "biFilterInvalid";
      biFilterInvalid.ItemClick += biFilter_Click;

      //
      // biFilterAutoMapped
      //
      biFilterAutoMapped.Caption = "Au&to Mapped Objects";
      biFilterAutoMapped.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
      biFilterAutoMapped.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
      biFilterAutoMapped.Id = 8;
      biFilterAutoMapped.Name = "biFilterAutoMapped";
      biFilterAutoMapped.ItemClick += biFilter_Click;

      //
      // biFilterUserMapped
      //
      biFilterUserMapped.Caption = "&User Mapped Objects";
      biFilterUserMapped.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
      biFilterUserMapped.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
      biFilterUserMapped.Id = 9;
      biFilterUserMapped.Name = "biFilterUserMapped";
      biFilterUserMapped.ItemClick += biFilter_Click;

      //
      // biFilterFullyMapped
      //
      biFilterFullyMapped.Caption = "&Fully Mapped Objects";
      biFilterFullyMapped.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
      biFilterFullyMapped.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
      biFilterFullyMapped.Id = 10;
      biFilterFullyMapped.Name = "biFilterFullyMapped";
      biFilterFullyMapped.ItemClick += biFilter_Click;

      //
      // biFilterPartiallyMapped
      //
      biFilterPartiallyMapped.Caption = "&Partially Mapped Objects";
      biFilterPartiallyMapped.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
      biFilterPartiallyMapped.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
      biFilterPartiallyMapped.Id = 11;
      biFilterPartiallyMapped.Name = "biFilterPartiallyMapped";
      biFilterPartiallyMapped.ItemClick += biFilter_Click;

      //
      // biFilterIncluded
      //
      biFilterIncluded.Caption = "&Included Objects";
      biFilterIncluded.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
      biFilterIncluded.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
      biFilterIncluded.Id = 12;
      biFilterIncluded.Name = "biFilterIncluded";
      biFilterIncluded.ItemClick += biFilter_Click;

      //
      // biFilterExcluded
      //
      biFilterExcluded.Caption = "&Excluded Objects";
      biFilterExcluded.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
      biFilterExcluded.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
      biFilterExcluded.Id = 13;
      biFilterExcluded.Name = "biFilterExcluded";
      biFilterExcluded.ItemClick += biFilter_Click;

      //
      // biRefresh
      //
      biRefresh.Caption = "Refresh";
      biRefresh.Hint = "Refresh";
      biRefresh.Id = 14;
      biRefresh.ItemShortcut = new DevExpress.XtraBars.BarShortcut(Keys.F5);
      biRefresh.Name = "biRefresh";
      biRefresh.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(biRefresh_ItemClick);

      //
      // biMapTables
      //
      biMapTables.Caption = "Map &Objects...";
      biMapTables.Hint = "Show Objects Mapping Dialog";
      biMapTables.Id = 15;
      biMapTables.Name = "biMapTables";
      biMapTables.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
      biMapTables.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(biMapTables_ItemClick);

      //
      // biUnmapTables
      //
      biUnmapTables.Caption = "&Unmap";
      biUnmapTables.Hint = "Unmap Selected Objects";
      biUnmapTables.Id = 16;
      biUnmapTables.Name = "biUnmapTables";
      biUnmapTables.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
      biUnmapTables.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(biUnmapTables_ItemClick);

      //
      // biRestore
      //
      biRestore.Caption = "&Reset";
      biRestore.Hint = "Reset Mappings to Default State";
      biRestore.Id = 17;
      biRestore.Name = "biRestore";
      biRestore.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
      biRestore.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(biRestore_ItemClick);

      //
      // barManager
      //
      barManager.AllowCustomization = false;
      barManager.AllowQuickCustomization = false;
      barManager.AllowShowToolbarsPopup = false;
      barManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] {toolBar});
      barManager.DockControls.Add(barDockControl1);
      barManager.DockControls.Add(barDockControl2);
      barManager.DockControls.Add(barDockControl3);
      barManager.DockControls.Add(barDockControl4);
      barManager.Form = this;
      barManager.Items.AddRange(new BarItem[] {biFilter, biRefresh, biFilterAll, biFilterValid, biFilterInvalid, biFilterAutoMapped, biFilterUserMapped, biFilterFullyMapped, biFilterPartiallyMapped, biFilterIncluded, biFilterExcluded, biMapTables, biUnmapTables, biRestore});
      barManager.MaxItemId = 18;

      //
      // barDockControl1
      //
      barDockControl1.CausesValidation = false;
      barDockControl1.Dock = DockStyle.Top;
      barDockControl1.Location = new Point(0, 0);
      barDockControl1.Manager = barManager;
      barDockControl1.Size = new Size(561, 29);

      //
      // barDockControl2
      //
      barDockControl2.CausesValidation = false;
      barDockControl2.Dock = DockStyle.Bottom;
      barDockControl2.Location = new Point(0, 411);
      barDockControl2.Manager = barManager;
      barDockControl2.Size = new Size(561, 0);

      //
      // barDockControl3
      //
      barDockControl3.CausesValidation = false;
      barDockControl3.Dock = DockStyle.Left;
      barDockControl3.Location = new Point(0, 29);
      barDockControl3.Manager = barManager;
      barDockControl3.Size = new Size(0, 382);

      //
      // barDockControl4
      //
      barDockControl4.CausesValidation = false;
      barDockControl4.Dock = DockStyle.Right;
      barDockControl4.Location = new Point(561, 29);
      barDockControl4.Manager = barManager;
      barDockControl4.Size = new Size(0, 382);

      //
      // edFilter
      //
      edFilter.EditorAutoHeight = true;
      edFilter.Location = new Point(8, 354);
      edFilter.Margin = new Padding(8, 8, 0, 8);
      edFilter.Name = "edFilter";
      edFilter.ReadOnly = false;
      edFilter.ShowCount = true;
      edFilter.ShowImage = false;
      edFilter.Size = new Size(300, 20);
      edFilter.TabIndex = 1;
      edFilter.ToolTip = "Type filter string here. Use \"_\" symbol to substitute any character.";
      edFilter.BorderStyle = BorderStyles.Default;
      edFilter.MenuManager = null;
      edFilter.ApplyFilter += new EventHandler<ApplyFilterEventArgs>(edFilter_ApplyFilter);

      //
      // gridView
      //
      gridView.AllowEditorNullInput = false;
      gridView.BorderStyle = BorderStyles.NoBorder;
      gridView.AllowReorderingDuringCustomization = false;
      gridView.AlwaysShowHint = true;
      gridView.BestFitMaxColumnsCount = ((ushort)(0));
      gridView.CustomizationHelpKeyword = "Devart.Shell.VisibleColumns";
      gridView.DoubleClickSupressesClick = false;
      gridView.GridControl = gridControl;
      gridView.KeepSelection = false;
      gridView.Name = "gridView";
      gridView.OptionsBehavior.AllowIncrementalSearch = true;
      gridView.OptionsBehavior.EditorShowMode = DevExpress.Utils.EditorShowMode.MouseDown;
      gridView.OptionsBehavior.KeepFocusedRowOnUpdate = false;
      gridView.OptionsCustomization.AllowColumnMoving = false;
      gridView.OptionsCustomization.AllowFilter = false;
      gridView.OptionsCustomization.AllowGroup = false;
      gridView.OptionsFind.AllowFindPanel = false;
      gridView.OptionsMenu.EnableColumnMenu = false;
      gridView.OptionsMenu.EnableFooterMenu = false;
      gridView.OptionsMenu.EnableGroupPanelMenu = false;
      gridView.OptionsSelection.EnableAppearanceFocusedCell = false;
      gridView.OptionsSelection.MultiSelect = true;
      gridView.OptionsView.RowAutoHeight = true;
      gridView.OptionsView.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowAlways;
      gridView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
      gridView.OptionsView.ShowGroupPanel = false;
      gridView.OptionsView.ShowIndicator = false;
      gridView.RowHeight = 20;
      gridView.SimulateMultiCheck = true;
      gridView.UseGdiPlusPainter = false;
      gridView.CheckChanged += new CheckChangedEventHandler(gridView_CheckChanged);

      //
      // gridControl
      //
      gridControl.CurrentPageOffset = 0;
      gridControl.Dock = DockStyle.Fill;
      gridControl.EditImmediatelly = false;
      gridControl.Location = new Point(0, 3);
      gridControl.MainView = gridView;
      gridControl.MainView.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Flat;
      gridControl.Margin = new Padding(8, 8, 8, 0);
      gridControl.Name = "gridControl";
      gridControl.PopupMenu = null;
      gridControl.Size = new Size(561, 343);
      gridControl.TabIndex = 0;
      gridControl.ToolTipController = toolTipController;
      gridControl.UseDisabledStatePainter = false;
      gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {gridView});
      gridControl.BeforeShowPopupMenu += GridControl_BeforeShowPopupMenu;
      tlpLayout.SetColumnSpan(gridControl, 2);

      //
      // toolTipController
      //
      toolTipController.AutoPopDelay = 4000;

      //
      // lbLoading
      //
      lbLoading.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      lbLoading.Appearance.BackColor = Color.Transparent;
      lbLoading.Appearance.Options.UseBackColor = true;
      lbLoading.Appearance.Options.UseTextOptions = true;
      lbLoading.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
      lbLoading.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
      lbLoading.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
      lbLoading.Location = new Point(15, 85);
      lbLoading.Name = "lbLoading";
      lbLoading.Size = new Size(531, 49);
      lbLoading.TabIndex = 0;
      lbLoading.Text = "Could not find any pair of tables (views) matching mapping criteria.";
      lbLoading.Visible = false;

      //
      // tlpLayout
      //
      tlpLayout.ColumnCount = 2;
      tlpLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100.0f));
      tlpLayout.ColumnStyles.Add(new ColumnStyle());
      tlpLayout.Controls.Add(lbMessage, 0, 2);
      tlpLayout.Controls.Add(gridControl, 0, 1);
      tlpLayout.Controls.Add(edFilter, 0, 2);
      tlpLayout.Dock = DockStyle.Fill;
      tlpLayout.Location = new Point(0, 29);
      tlpLayout.Name = "tlpLayout";
      tlpLayout.RowCount = 3;
      tlpLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 0.0f));
      tlpLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100.0f));
      tlpLayout.RowStyles.Add(new RowStyle());
      tlpLayout.Size = new Size(561, 382);
      tlpLayout.TabIndex = 1;

      //
      // progressBar
      //
      progressBar.Dock = DockStyle.Top;
      progressBar.Location = new Point(0, 0);
      progressBar.Margin = new Padding(0);
      progressBar.Name = "progressBar";
      progressBar.Properties.AllowAnimationOnValueChanged = DefaultBoolean.True;
      progressBar.Properties.Appearance.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
      progressBar.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
      progressBar.Properties.FlowAnimationEnabled = true;
      progressBar.Properties.ProgressViewStyle = DevExpress.XtraEditors.Controls.ProgressViewStyle.Broken;
      progressBar.Size = new Size(561, 3);
      progressBar.TabIndex = 1;
      progressBar.Visible = false;

      //
      // lbMessage
      //
      lbMessage.AllowHtmlString = true;
      lbMessage.Anchor = AnchorStyles.Left | AnchorStyles.Right;
      lbMessage.Appearance.ImageAlign = ContentAlignment.MiddleLeft;
      lbMessage.Appearance.Options.UseImageAlign = true;
      lbMessage.Appearance.Options.UseTextOptions = true;
      lbMessage.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
      lbMessage.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
      lbMessage.ImageAlignToText = ImageAlignToText.LeftCenter;
      lbMessage.Location = new Point(553, 357);
      lbMessage.Margin = new Padding(8, 0, 8, 0);
      lbMessage.Name = "lbMessage";
      lbMessage.Size = new Size(0, 13);
      lbMessage.TabIndex = 2;
      lbMessage.Visible = false;
      lbMessage.HyperlinkClick += lbMessage_HyperlinkClick;

      //
      // lbHiddenObjects
      //
      lbHiddenObjects.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
      lbHiddenObjects.Location = new Point(200, 9);
      lbHiddenObjects.Name = "lbHiddenObjects";
      lbHiddenObjects.Size = new Size(100, 20);
      lbHiddenObjects.TabIndex = 0;

      //
      // DatabaseComparisonMappingPage
      //
      AutoScaleDimensions = new SizeF(6.0f, 13.0f);
      AutoScaleMode = AutoScaleMode.Font;
      Controls.Add(lbLoading);
      Controls.Add(tlpLayout);
      Controls.Add(progressBar);
      Controls.Add(barDockControl3);
      Controls.Add(barDockControl4);
      Controls.Add(barDockControl2);
      Controls.Add(barDockControl1);
      Location = new Point(0, 0);
      Name = "DatabaseComparisonMappingPage";
      Size = new Size(561, 411);
      ((System.ComponentModel.ISupportInitialize)(barManager)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(gridView)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(gridControl)).EndInit();
      tlpLayout.ResumeLayout(false);
      tlpLayout.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(progressBar.Properties)).EndInit();
      gridControl.ResumeLayout(false);
      ResumeLayout(false);
      PerformLayout();
    }

    protected virtual void InitializeStrings()
    {
      biFilterFullyMapped.Caption = Devart.SytaTor.CompareRes.DatabaseComparisonMappingPage_biFilterFullyMapped_Caption;
      biFilterPartiallyMapped.Caption = Devart.SytaTor.CompareRes.DatabaseComparisonMappingPage_biFilterPartiallyMapped_Caption;
      biRefresh.Hint = Devart.SytaTor.CompareRes.DatabaseComparisonMappingPage_biRefresh_Hint;
      biMapTables.Hint = Devart.SytaTor.CompareRes.DatabaseComparisonMappingPage_biMapTables_Hint;
      biUnmapTables.Hint = Devart.SytaTor.CompareRes.DatabaseComparisonMappingPage_biUnmapTables_Hint;
      biRestore.Hint = Devart.SytaTor.CompareRes.DatabaseComparisonMappingPage_biRestore_Hint;

      biFilterAll.Caption = Devart.SytaTor.CompareRes.DatabaseComparisonMappingPage_biFilterAll_Caption;
      biFilterValid.Caption = Devart.SytaTor.CompareRes.DatabaseComparisonMappingPage_biFilterValid_Caption;
      biFilterInvalid.Caption = Devart.SytaTor.CompareRes.DatabaseComparisonMappingPage_biFilterInvalid_Caption;
      biFilterAutoMapped.Caption = Devart.SytaTor.CompareRes.DatabaseComparisonMappingPage_biFilterAutoMapped_Caption;
      biFilterUserMapped.Caption = Devart.SytaTor.CompareRes.DatabaseComparisonMappingPage_biFilterUserMapped_Caption;
      biFilterIncluded.Caption = Devart.SytaTor.CompareRes.DatabaseComparisonMappingPage_biFilterIncluded_Caption;
      biFilterExcluded.Caption = Devart.SytaTor.CompareRes.DatabaseComparisonMappingPage_biFilterExcluded_Caption;

      biRestore.Caption = Devart.SytaTor.CompareRes.DatabaseComparisonMappingPage_biRestore_Caption;
      biMapTables.Caption = Devart.SytaTor.CompareRes.DatabaseComparisonMappingPage_biMapTables_Caption;
      biUnmapTables.Caption = Devart.SytaTor.CompareRes.DatabaseComparisonMappingPage_biUnmapTables_Caption;
      lbLoading.Text = Devart.SytaTor.CompareRes.DatabaseComparisonMappingPage_lbLoading_Text;
      edFilter.ToolTip = Devart.SytaTor.CompareRes.DatabaseComparisonMappingPage_edFilter_ToolTip;
      biRefresh.Caption = Devart.SytaTor.CompareRes.DatabaseComparisonMappingPage_biRefresh_Caption;
    }

    #region Controls

    private DBar toolBar;
    private DevExpress.XtraBars.BarDockControl barDockControl1;
    private DevExpress.XtraBars.BarDockControl barDockControl2;
    private DevExpress.XtraBars.BarDockControl barDockControl3;
    private DevExpress.XtraBars.BarDockControl barDockControl4;
    protected FilterEdit edFilter;
    protected CheckColumnGridView gridView;
    protected DToolTipController toolTipController;
    protected CustomGridControl gridControl;
    protected DProgressBarControl progressBar;
    protected DataTable dataTable;
    private BitmapBarManager barManager;
    protected LabelControl lbHiddenObjects;
    protected LabelControl lbLoading;
    private TableLayoutPanel tlpLayout;
    protected LabelControl lbMessage;

    protected DBarSubItem biFilter;
    private DBarButtonItem biRefresh;
    private DBarButtonItem biFilterAll;
    private DBarButtonItem biFilterValid;
    private DBarButtonItem biFilterInvalid;
    private DBarButtonItem biFilterAutoMapped;
    private DBarButtonItem biFilterUserMapped;
    private DBarButtonItem biFilterFullyMapped;
    private DBarButtonItem biFilterPartiallyMapped;
    protected DBarButtonItem biFilterIncluded;
    protected DBarButtonItem biFilterExcluded;
    private DBarButtonItem biMapTables;
    private DBarButtonItem biUnmapTables;
    private DBarButtonItem biRestore;

    // popup menu
    protected PopupMenu popupMenu;
    protected DBarButtonItem miEdit;
    protected DBarButtonItem miEditObjectsMapping;
    protected DBarButtonItem miUnmap;
    protected DBarButtonItem miExcludeAllButThis;
    protected DBarButtonItem miUnMapAllButThis;
    protected DBarButtonItem miUnMapAllInvalid;
    protected DBarButtonItem miRefresh;

    #endregion Controls

    #region Fields

    protected IList<IDbColumn> compareColumns;
    protected MappingFilterState mappingFilter;
    protected int filteredObjectTextWidth;
    protected bool sourceToTarget;
    protected IWizard parentWizard;

    private WaitOverlayControlHandle waitOverlayControlHandle;

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private IContainer components;

    #endregion Fields
  }
  #endregion class DatabaseComparisonMappingPage
}
