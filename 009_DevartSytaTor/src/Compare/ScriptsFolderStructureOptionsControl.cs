/*
 * Builds an options panel that shows one grid row per script-folder entry from a view model. The
 * grid has check columns for including an entry and its subfolder, a read-only type column with
 * icons, and editable subfolder and file name columns. The constructor creates the view model
 * through the MVVM context, builds the type editor from its entries, and lays out a description
 * label above the grid. It then binds the grid and attaches a behavior that greys out cells.
 * Owners refill the entries from outside and then call UpdateCheckStates so the check column
 * headers match the rows.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Behaviors;
using DevExpress.Utils.Behaviors.Common;
using DevExpress.Utils.MVVM;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using Devart.SytaTor;
using Devart.Shell;
using Devart.Shell.Controls;
using Devart.Windows;
using Devart.Windows.Forms;
using Devart.Windows.Forms.XtraEditors;
using Devart.Windows.Forms.XtraGrid;
using Devart.Windows.Forms.XtraGrid.Views.Grid;

namespace Devart.SytaTor.Compare
{
  public class ScriptsFolderStructureOptionsControl : ScalableControl
  {
    /// <summary>
    /// Disposed in Dispose, so the view model it creates lives exactly as long as this control.
    /// </summary>
    private readonly MVVMContext vm = new MVVMContext();
    private readonly CheckColumnGridView grView;

    public ScriptsFolderStructureOptionsControl(IIocContainer container, ICollection<string> searchExclusions = null)
    {
      this.Name = "ScriptsFolderStructureOptionsControl";
      this.Dock = DockStyle.Fill;
      this.Margin = Padding.Empty;
      // The type and constructor argument must be set before ViewModel is first read in the
      // entries loop below, because the context builds the view model from them.
      vm.ViewModelType = typeof (ScriptFolderEntriesViewModel);
      vm.ViewModelConstructorParameter = container;

      var tlpContents = new DTableLayoutPanel
      {
        Name = "tlpContents",
        RowCount = 2,
        ColumnCount = 1
      };
      tlpContents.SuspendLayout();
      tlpContents.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
      tlpContents.RowStyles.Add(new RowStyle(SizeType.AutoSize));
      tlpContents.RowStyles.Add(new RowStyle(SizeType.Percent, 100));

      grView = new CheckColumnGridView
      {
        Name = "gvFolderStructure", 
        AlwaysShowHint = true, 
        FocusRectStyle = DrawFocusRectStyle.RowFocus
      };
      var gridControl = new CustomGridControl
      {
        Name = "gcFolderStructure", 
        Dock = DockStyle.Fill,
        MainView = grView
      };
      // Maps each entry's Type value to its description and icon. It must be the grid's first
      // repository item, since InitGrView binds the Type column to RepositoryItems[0].
      var entityTypeCombo = new RepositoryItemImageComboBox
      {
        Name = "repositoryItemName", 
        SmallImages = ServiceManager.Images.ImageList
      };
      foreach (var en in this.ViewModel.Entries)
      {
        entityTypeCombo.Items.Add(new ImageComboBoxItem(en.GetTypeDescription(), en.Type, ServiceManager.Images.GetImageIndex(SytaTorUtils.GetImageByType(en.Type),SkinColors.Control)));
      }
      gridControl.RepositoryItems.Add(entityTypeCombo);
      InitGrView(grView);

      var label = new DLabelControl(true)
      {
        Text = CompareRes.ScriptsFolderStructureOptionsControl_lbDescription_Text,
        Name = "lbDescription",
        Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right,
        AllowHtmlString = true
      };
      // When the caller passes a list, the label's name is recorded so the options search skips
      // the description text. The options page hands these names back as its SearchExclusions.
      if (searchExclusions != null)
      {
        searchExclusions.Add(label.Name);
      }
      tlpContents.SetColumnSpan(label, tlpContents.ColumnCount);
      tlpContents.Controls.Add(label, 0, 0);
      
      tlpContents.SetColumnSpan(gridControl, tlpContents.ColumnCount);
      tlpContents.Controls.Add(gridControl, 0, 1);
      tlpContents.ResumeLayout();
      this.Controls.Add(tlpContents);

      // Binding happens after the columns exist and the layout is resumed. BestFitColumns runs
      // after binding so the column widths match the loaded rows.
      gridControl.Data = ViewModel.Entries;
      grView.BestFitColumns();

      // The behavior is registered with the control's component container and raises
      // ProcessingCell for each cell it checks.
      new BehaviorManager(base.Components).Attach<DisabledCellBehavior>(this.grView, AttachDisabledCellBehavior);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        this.vm.Dispose();
      }
      base.Dispose(disposing);
    }

    public ScriptFolderEntriesViewModel ViewModel
    {
      get { return vm.GetViewModel<ScriptFolderEntriesViewModel>(); }
    }

    /// <summary>
    /// Recomputes the check column header states from the current rows. Call it after the entries
    /// are refilled from a data model, as the options page does.
    /// </summary>
    public void UpdateCheckStates()
    {
      this.grView.UpdateAllCheckStates();
    }

    private void InitGrView(CheckColumnGridView grView)
    {
      var opBeh = grView.OptionsBehavior;
      // Only the six columns added below are shown; automatic population would add a column for
      // every property of the entry.
      opBeh.AutoPopulateColumns = false;
      opBeh.EditorShowMode = EditorShowMode.Click;
      opBeh.FocusLeaveOnTab = true;
      var opCust = grView.OptionsCustomization;
      opCust.AllowColumnMoving = false;
      opCust.AllowFilter = false;
      opCust.AllowGroup = false;
      var opMenu = grView.OptionsMenu;
      opMenu.EnableColumnMenu = false;
      opMenu.EnableFooterMenu = false;
      opMenu.EnableGroupPanelMenu = false;
      opMenu.ShowDateTimeGroupIntervalItems = false;
      opMenu.ShowGroupSortSummaryItems = false;
      var opView = grView.OptionsView;
      opView.GroupFooterShowMode = GroupFooterShowMode.Hidden;
      opView.ShowGroupPanel = false;
      opView.ShowIndicator = false;

      // Both check columns, Include and IncludeSubfolder, are fixed at 24 pixels and registered
      // with AddCheckColumn so their headers track the row values.
      var column = grView.Columns.AddField("Include");
      column.Caption = CompareRes.ScriptsFolderStructureOptionsControl_clInclude_Caption;
      column.VisibleIndex = 0;
      column.Width = 24;
      column.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;
      column.AppearanceHeader.TextOptions.Trimming = Trimming.Word;
      column.OptionsColumn.AllowSize = false;
      column.OptionsColumn.FixedWidth = true;
      grView.AddCheckColumn(column);

      column = grView.Columns.AddField("Type");
      column.Caption = CompareRes.ScriptsFolderStructureOptionsControl_clType_Caption;
      column.VisibleIndex = 1;
      column.OptionsColumn.AllowEdit = false;
      // Type is read-only and is drawn with the combo built in the constructor, showing each
      // type's description and icon instead of the raw value.
      column.ColumnEdit = grView.GridControl.RepositoryItems[0];

      column = grView.Columns.AddField("IncludeSubfolder");
      column.Caption = CompareRes.ScriptsFolderStructureOptionsControl_clSubfolderInclude_Caption;
      column.VisibleIndex = 2;
      column.Width = 24;
      column.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;
      column.AppearanceHeader.TextOptions.Trimming = Trimming.Word;
      column.OptionsColumn.AllowSize = false;
      column.OptionsColumn.FixedWidth = true;
      grView.AddCheckColumn(column);

      column = grView.Columns.AddField("SubfolderName");
      column.Caption = CompareRes.ScriptsFolderStructureOptionsControl_clSubfolderName_Caption;
      column.VisibleIndex = 3;

      column = grView.Columns.AddField("FileName");
      column.Caption = CompareRes.ScriptsFolderStructureOptionsControl_clName_Caption;
      column.VisibleIndex = 4;

      column = grView.Columns.AddField("Extension");
      column.Caption = CompareRes.ScriptsFolderStructureOptionsControl_clExtension_Caption;
      column.VisibleIndex = 5;
      column.OptionsColumn.AllowEdit = false;

      // Shows the message of the EditorValueException raised by failed validation; the cast
      // expects that exception type.
      grView.InvalidValueException += (sender, e) =>
      {
        e.ErrorText = ((EditorValueException)e.Exception).ErrorText;
      };
    }

    private void AttachDisabledCellBehavior(DisabledCellBehavior behavior)
    {
      behavior.ProcessingCell += this.OnProcessingCell;
    }

    /// <summary>
    /// Disables every cell of an entry marked Disabled, and the SubfolderName cell of an entry
    /// whose IncludeSubfolder is false. For example, an enabled entry with IncludeSubfolder false
    /// keeps Include, Type and FileName editable but greys out its subfolder name. Cells with no
    /// row object are left unchanged.
    /// </summary>
    private void OnProcessingCell(object sender, ProcessCellEventArgs e)
    {
      var entry = (ScriptFolderEntry)this.grView.GetRow(e);
      if (entry == null)
        return;
      e.Disabled = entry.Disabled || (e.FieldName == "SubfolderName" && !entry.IncludeSubfolder);
    }
  }
}
