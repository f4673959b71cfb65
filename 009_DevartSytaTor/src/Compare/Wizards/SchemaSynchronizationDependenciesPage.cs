/*
 * Wizard page that lists the extra objects the synchronization wizard pulls in as dependencies, so
 * the user can include or exclude each one. On a reload, LoadStateInternal rebuilds a DataTable
 * with one row for each pair of dependent object and distinct referenced object. The same
 * IncludeCheckableItem instance goes into every row of one dependent object. SaveState writes the
 * check states back to the objects and sets the ExcludeDependencies option. If the grid was edited
 * since the last load, SaveState also asks the wizard to rebuild its sequence. The tooltip handler
 * and OnPaint read the hidden object columns and the row count that loading leaves behind.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using Devart.SytaTor;
using Devart.SytaTor.Compare;
using Devart.Shell;
using Devart.Shell.Controls;
using Devart.Shell.Wizards;
using Devart.Windows.Forms.XtraGrid.Views.Grid;

namespace Devart.SytaTor.Compare.Wizards
{
  public sealed class SchemaSynchronizationDependenciesPage : WizardPage
  {
    private IContainer components;
    private LabelControl lbDescription;
    private Devart.Windows.Forms.Utils.DToolTipController toolTipController;
    private CustomGridControl gridControl;
    private CheckColumnGridView gridView;
    private GridColumn colAffectedObject;
    private GridColumn colDetails;
    private GridColumn colReferencedObject;
    private RepositoryItemImageComboBox repositoryItemObjectType;
    private DataTable dtGrid;
    private SchemaSynchronizationWizard wizard;
    private IncludeCheckableEdit repositoryItemCheckEdit1;

    public SchemaSynchronizationDependenciesPage(IWizard wizard)
      : base(wizard)
    {
      // InitializeComponent creates dtGrid and the grid. LocalizeGrid needs both, so it must run
      // after this call.
      InitializeComponent();
      LocalizeUI();
      // The check editor must exist before LocalizeGrid assigns it to the Include column. Adding
      // it to components disposes it along with the page.
      this.repositoryItemCheckEdit1 = new IncludeCheckableEdit();
      this.components.Add((IComponent) this.repositoryItemCheckEdit1);
      LocalizeGrid();
      // The column fields stay null until LocalizeGrid assigns them from PopulateColumns, so the
      // captions can only be set here.
      this.colAffectedObject.Caption = CompareSR.SchemaSynchronizationDependenciesPage_ColAffectedObject;
      this.colDetails.Caption = CompareSR.SchemaSynchronizationDependenciesPage_ColDetails;
      this.colReferencedObject.Caption = CompareSR.SchemaSynchronizationDependenciesPage_ColReferencedObject;
      this.wizard = (SchemaSynchronizationWizard) wizard;
      gridView.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        // components holds the tooltip controller and the check editor, so both are disposed here.
        if (components != null)
          components.Dispose();
      }
      base.Dispose( disposing );
    }

    #region IWizardPage
    public override void SaveState()
    {
      base.SaveState();

      // Counts the rows whose object ends up not included.
      int enabledCount = 0;
      foreach (DataRow row in dtGrid.Rows)
      {
        SchemaComparisonObject schemaComparisonObject = (SchemaComparisonObject) row["AffectedObjectData"];
        // All rows of one object hold the same item instance, so repeated writes to that object
        // agree.
        schemaComparisonObject.IncludedAsDependency = ((IncludeCheckableItem) row["Include"]).CheckState == CheckState.Checked;

        if (!schemaComparisonObject.IncludedAsDependency)
          enabledCount++;
      }
      
      // The option is true only when no row is checked. For example, 3 rows with 1 checked give 2
      // against 3, so it is false. With no rows, 0 equals 0, so it becomes true.
      wizard.Options.SetValue("ExcludeDependencies", enabledCount == dtGrid.Rows.Count);

      if (sequenceIsChanged)
        ((SchemaSynchronizationWizard) Wizard).ChangeSequence();
    }

    protected override void LoadStateInternal(bool reload)
    {
      base.LoadStateInternal(reload);

      // The edit flag is cleared on every load, even one without a reload. Only edits made after
      // this visit's load trigger ChangeSequence.
      sequenceIsChanged = false;
      if (reload)
      {
        IOptionGroup options = wizard.Options;
        gridView.BeginUpdate();
        try
        {
          dtGrid.Rows.Clear();
          foreach ( ISchemaComparisonObject currParent in wizard.GetAdditionalDependencies() )
          {
            // The item is ticked only if the object was already included and ExcludeDependencies
            // is off. One item is shared by all of this object's rows, so checking one row checks
            // them all.
            SchemaComparisonObject parent = (SchemaComparisonObject) currParent;
            // Column Include
            IncludeCheckableItem itemInclude = new IncludeCheckableItem(parent.IncludedAsDependency &&
              !((bool) options.GetValue("ExcludeDependencies")), true);
            // The row still shows its state, but the painter greys it out.
            // gridView_GroupCheckToggled also sets it back to OldState after a group toggle.
            if (!wizard.IsDependencyCheckEnable(parent))
            {
              itemInclude.Enabled = false;
            }
            
            // Column parent
            ImageComboBoxItem affectedObject = new ImageComboBoxItem();
            affectedObject.Description = parent.ResultObjectName;
            // The object type is prefixed to the value, so two objects with the same name but
            // different types get separate combo entries, each with its own icon. The Description
            // stays the bare name.
            affectedObject.Value = parent.ObjectType + affectedObject.Description;
            affectedObject.ImageIndex = ServiceManager.Images.GetImageIndex(SytaTorUtils.GetImageByType( parent.ObjectType ), SkinColors.All);
            repositoryItemObjectType.Items.Add(affectedObject);

            // Yields one entry for each distinct referenced object, so an object with no
            // dependency reasons adds no row at all.
            foreach ( KeyValuePair<IDbObject, DependencyInfo> currChild in GetDependencyReasons( parent ) )
            {
              string childFullName = parent.GetObjectFullName(currChild.Key, wizard.Options);

              // Column child
              ImageComboBoxItem referencedObject = new ImageComboBoxItem();
              referencedObject.Value = referencedObject.Description = parent.GetObjectFullName( currChild.Key, wizard.Options);
              referencedObject.ImageIndex = ServiceManager.Images.GetImageIndex( SytaTorUtils.GetImageByType( currChild.Key.ObjectType ), SkinColors.All );
              repositoryItemObjectType.Items.Add(referencedObject);
              
              //Column Details
              string details = GetReferenceDescription( currChild.Value );
              // When the dependency's own object is the referenced key, the detail is its
              // SubObject. Otherwise the detail is DependsOnSubObject.
              IDbObject detailsValue = ReferenceEquals( currChild.Value.DbObject, currChild.Key ) ? currChild.Value.SubObject : currChild.Value.DependsOnSubObject;
              // The order of these values must match the Columns.Add order in LocalizeGrid.
              dtGrid.Rows.Add(new object[] {itemInclude, affectedObject.Value, details, referencedObject.Value, parent, detailsValue, currChild.Key});
            }
          }
          gridView.BestFitColumns();
        }
        finally
        {
          gridView.EndUpdate();
        }

        gridView.AddCheckColumn(gridView.Columns["Include"]);

        // With no rows, both the grid and the label are hidden, and OnPaint draws the
        // no-dependencies text in their place.
        gridControl.Visible = lbDescription.Visible = (dtGrid.Rows.Count > 0);
      }
    }

    #region Custom drawing
    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint (e);

      // Only reached when LoadStateInternal found no dependency rows.
      if (!gridControl.Visible)
      {
        TextFormatFlags flags = TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak;
        TextRenderer.DrawText(e.Graphics, CompareSR.NoDependencies, this.Font, this.ClientRectangle, SystemColors.ControlText, flags);
      }
    }

    #endregion
    #endregion

    #region Events
    private void gridView_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
    {
      // No tooltip is shown unless the pointer is over a data cell.
      e.Info = null;

      GridHitInfo hi = gridView.CalcHitInfo(e.ControlMousePosition);
      if (hi.InRowCell)
      {
        SchemaComparisonObject srcObject = (SchemaComparisonObject) gridView.GetDataRow(hi.RowHandle)["AffectedObjectData"];
        // Combines the column and the row handle so each cell gets its own tooltip identity.
        // Moving to another cell then brings up new tooltip content.
        object objectID = hi.Column.GetHashCode() ^ hi.RowHandle;
        if (ReferenceEquals(hi.Column, colAffectedObject))
        {
          toolTipController.ImageIndex = ServiceManager.Images.GetImageIndex( SytaTorUtils.GetImageByType( srcObject.ObjectType ));
          e.Info = new ToolTipControlInfo(objectID, srcObject.ResultObjectName, SytaTorUtils.GetStringResourceByType( srcObject.ObjectType, false ));
        }
        else if (ReferenceEquals(hi.Column, colDetails))
        {
          IDbObject dbObject = gridView.GetDataRow(hi.RowHandle)["DetailsData"] as IDbObject;

          // DetailsData is null when the dependency has no sub-object, and then no tooltip is
          // shown.
          if (dbObject != null)
          {
            toolTipController.ImageIndex = ServiceManager.Images.GetImageIndex( SytaTorUtils.GetImageByType( dbObject.ObjectType ));
            e.Info = new ToolTipControlInfo(objectID, srcObject.GetObjectFullName( dbObject, wizard.Options), SytaTorUtils.GetStringResourceByType( dbObject.ObjectType, false ));
          }
        }
        else if (ReferenceEquals(hi.Column, colReferencedObject))
        {
          IDbObject dbObject = gridView.GetDataRow(hi.RowHandle)["ReferencedObjectData"] as IDbObject;

          toolTipController.ImageIndex = ServiceManager.Images.GetImageIndex( SytaTorUtils.GetImageByType( dbObject.ObjectType ));
          e.Info = new ToolTipControlInfo(objectID, srcObject.GetObjectFullName( dbObject, wizard.Options), SytaTorUtils.GetStringResourceByType( dbObject.ObjectType, false ));
        }
      }
    }

    /// <summary>
    /// Removes duplicate referenced objects from the wizard's dependency reasons. Two keys count as
    /// the same when their full names match ordinally and their object types match. The first key
    /// seen is kept. For example, two keys that both resolve to dbo.T as a table give one entry,
    /// while a view named dbo.T is kept as a separate entry.
    /// </summary>
    private List<KeyValuePair<IDbObject, DependencyInfo>> GetDependencyReasons(SchemaComparisonObject affectedObject)
    {
      List<KeyValuePair<IDbObject, DependencyInfo>> list = new List<KeyValuePair<IDbObject, DependencyInfo>>();

      IDictionary<IDbObject, DependencyInfo> dependencyReasons = wizard.GetDependencyReasons(affectedObject);
      // A null or empty result gives an empty list, and then the object adds no rows.
      if (dependencyReasons == null || dependencyReasons.Count == 0)
        return list;
      foreach (KeyValuePair<IDbObject, DependencyInfo> dependencyReason in dependencyReasons)
      {
        string referencedObject = affectedObject.GetObjectFullName(dependencyReason.Key, wizard.Options);
        KeyValuePair<IDbObject, DependencyInfo> keyValuePair = list.Find((KeyValuePair<IDbObject, DependencyInfo> o) =>
          {
            if (string.CompareOrdinal(affectedObject.GetObjectFullName(o.Key, wizard.Options), referencedObject) == 0)
            {
              return string.Compare(o.Key.ObjectType, dependencyReason.Key.ObjectType) == 0;
            }
            return false;
          });
        // Find returns a default pair with a null Key when nothing matches, which means this
        // reference is new.
        if (keyValuePair.Key == null)
          list.Add(dependencyReason);
      }
      return list;
    }

    private string GetReferenceDescription(DependencyInfo dependency)
    {
      // Maps the dependency type to the text shown in the Details column. Any type not listed
      // gives an empty cell.
      switch (dependency.Type)
      {
        case DependencyType.SchemaBinding:
          return CompareSR.SchemaComparison_DependencyInfoDescription_SchemaBinding;
        case DependencyType.Parameter:
          return CompareSR.SchemaComparison_DependencyInfoDescription_Parameter;
        case DependencyType.Column:
          return CompareSR.SchemaComparison_DependencyInfoDescription_Column;
        case DependencyType.Trigger:
          return CompareSR.SchemaComparison_DependencyInfoDescription_Trigger;
        case DependencyType.RoleMember:
          return CompareSR.SchemaComparison_DependencyInfoDescription_RoleMember;
        case DependencyType.ExecutionContext:
          return CompareSR.SchemaComparison_DependencyInfoDescription_ExecutionContext;
        case DependencyType.ObjectPrivilege:
          return CompareSR.SchemaComparison_DependencyInfoDescription_ObjectPrivilege;
        case DependencyType.Authorization:
          return CompareSR.SchemaComparison_DependencyInfoDescription_Authorization;
        case DependencyType.EncryptionByAssymetricKey:
          return CompareSR.SchemaComparison_DependencyInfoDescription_Signature;
        case DependencyType.ChangeTracking:
          return CompareSR.SchemaComparison_DependencyInfoDescription_ChangeTracking;
        case DependencyType.WeakReference:
          return CompareSR.SchemaComparison_DependencyInfoDescription_WeakReference;
        case DependencyType.StrongReference:
          return CompareSR.SchemaComparison_DependencyInfoDescription_StrongReference;
        default:
          return String.Empty;
      }
    }
    #endregion
    #region UI
    private void LocalizeUI()
    {
      lbDescription.Text = CompareRes.SchemaSynchronizationDependenciesPage_lbDescription_Text;
    }

    private void LocalizeGrid()
    {
      repositoryItemObjectType.SmallImages = ServiceManager.Images.ImageList;

      // The grid is bound to the empty table first, and PopulateColumns then creates one grid
      // column for each table column added below.
      gridControl.DataSource = dtGrid;
      dtGrid.Columns.Add("Include", typeof(IncludeCheckableItem));
      dtGrid.Columns.Add("AffectedObject", typeof(string));
      dtGrid.Columns.Add("Details", typeof(string));
      dtGrid.Columns.Add("ReferencedObject", typeof(string));
      dtGrid.Columns.Add("AffectedObjectData", typeof(SchemaComparisonObject));
      dtGrid.Columns.Add("DetailsData", typeof(IDbObject));
      dtGrid.Columns.Add("ReferencedObjectData", typeof(IDbObject));
      gridView.PopulateColumns();

      GridColumn col;
      col = gridView.Columns["Include"];
      // The custom editor reads the state from the IncludeCheckableItem stored in the cell, rather
      // than expecting a bool.
      col.ColumnEdit = this.repositoryItemCheckEdit1;
      col.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;
      col.OptionsColumn.AllowEdit = true;
      col.OptionsColumn.AllowSize = false;
      col.OptionsColumn.AllowMove = false;
      col.OptionsColumn.AllowSort = DefaultBoolean.False;
      col.OptionsColumn.FixedWidth = true;
      col.OptionsColumn.ShowCaption = false;
      col.Width = 25;

      col = gridView.Columns["AffectedObject"];
      col.OptionsColumn.AllowSort = DefaultBoolean.True;
      col.OptionsColumn.AllowEdit = false;

      col.ColumnEdit = repositoryItemObjectType;
      // Rows sort by affected object first. Details and ReferencedObject get sort indices 2 and 3
      // but no sort order.
      col.SortIndex = 1;
      col.SortOrder = ColumnSortOrder.Ascending;
      col.Width = 110;
      colAffectedObject = col;

      col = gridView.Columns["Details"];
      col.OptionsColumn.AllowEdit = false;
      // The view allows cell merging, so only these two columns are kept from merging. Each
      // dependency line stays separate while repeated affected-object cells can merge.
      col.OptionsColumn.AllowMerge = DefaultBoolean.False;
      col.SortIndex = 2;
      col.Width = 110;
      colDetails = col;

      col = gridView.Columns["ReferencedObject"];
      col.OptionsColumn.AllowEdit = false;
      col.OptionsColumn.AllowMerge = DefaultBoolean.False;
      col.ColumnEdit = repositoryItemObjectType;
      col.SortIndex = 3;
      col.Width = 110;
      colReferencedObject = col;

      // These hidden columns carry the objects that SaveState and the tooltip handler read back
      // for each row.
      gridView.Columns["AffectedObjectData"].Visible = false;
      gridView.Columns["DetailsData"].Visible = false;
      gridView.Columns["ReferencedObjectData"].Visible = false;
    }

    /// <summary>
    /// Builds the controls, the view options and the event wiring. dtGrid is created here with no
    /// columns, and LocalizeGrid adds them.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new Container();
      this.lbDescription = new LabelControl();
      this.gridControl = new CustomGridControl();
      this.gridView = new CheckColumnGridView();
      this.repositoryItemObjectType = new RepositoryItemImageComboBox();
      this.toolTipController = new Devart.Windows.Forms.Utils.DToolTipController(components);
      dtGrid = new DataTable();

      ((System.ComponentModel.ISupportInitialize)(this.gridControl)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemObjectType)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.dtGrid)).BeginInit();
      this.SuspendLayout();

      // 
      // lbDescription
      // 
      this.lbDescription.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
      this.lbDescription.Dock = DockStyle.Top;
      this.lbDescription.Location = new System.Drawing.Point(8, 8);
      this.lbDescription.Name = "lbDescription";
      this.lbDescription.Padding = new System.Windows.Forms.Padding(0, 0, 0, 8);
      this.lbDescription.Size = new System.Drawing.Size(604, 40);
      this.lbDescription.TabIndex = 0;
      this.lbDescription.Text = "Synchronize the following objects, which have not been explicitly selected for synchronization, but which are used by one or more objects that you have included in the synchronization.";
      // 
      // gridView
      // 
      this.gridView.AllowEditorNullInput = false;
      this.gridView.AllowReorderingDuringCustomization = false;
      this.gridView.AlwaysShowHint = true;
      this.gridView.BestFitMaxColumnsCount = (ushort) 0;
      this.gridView.CustomizationHelpKeyword = "Devart.Shell.VisibleColumns";
      this.gridView.DoubleClickSupressesClick = false;
      this.gridView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.CellFocus;
      this.gridView.GridControl = this.gridControl;
      this.gridView.KeepSelection = false;
      this.gridView.Name = "gridView";
      this.gridView.OptionsBehavior.AllowIncrementalSearch = true;
      this.gridView.OptionsCustomization.AllowColumnMoving = false;
      this.gridView.OptionsCustomization.AllowFilter = false;
      this.gridView.OptionsCustomization.AllowGroup = false;
      this.gridView.OptionsHint.ShowCellHints = false;
      this.gridView.OptionsMenu.EnableFooterMenu = false;
      this.gridView.OptionsMenu.EnableGroupPanelMenu = false;
      this.gridView.OptionsNavigation.AutoMoveRowFocus = false;
      this.gridView.OptionsNavigation.UseTabKey = false;
      this.gridView.OptionsSelection.EnableAppearanceFocusedCell = false;
      this.gridView.OptionsSelection.MultiSelect = true;
      this.gridView.OptionsView.AllowCellMerge = true;
      this.gridView.OptionsView.RowAutoHeight = true;
      this.gridView.OptionsView.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowAlways;
      this.gridView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
      this.gridView.OptionsView.ShowGroupPanel = false;
      this.gridView.OptionsView.ShowIndicator = false;
      this.gridView.RowHeight = 20;
      this.gridView.SimulateMultiCheck = true;
      this.gridView.UseGdiPlusPainter = false;
      this.gridView.CheckChanged += new CheckChangedEventHandler(this.gridView_Checked);
      this.gridView.GroupCheckToggled += new GroupCheckToggledEventHandler(this.gridView_GroupCheckToggled);
      this.gridView.CellValueChanged += new CellValueChangedEventHandler(this.gridView_CellValueChanged);
      // 
      // repositoryItemObjectType
      // 
      this.repositoryItemObjectType.AutoHeight = false;
      this.repositoryItemObjectType.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[]
      {
        new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)
      });
      this.repositoryItemObjectType.Name = "riObjectType";

      // 
      // gridControl
      // 
      gridControl.CurrentPageOffset = 0;
      gridControl.Dock = DockStyle.Fill;
      gridControl.EditImmediatelly = false;
      gridControl.Location = new Point(8, 48);
      gridControl.MainView = gridView;
      gridControl.Name = "gridControl";
      gridControl.PopupMenu = null;
      gridControl.RepositoryItems.AddRange(new RepositoryItem[] { repositoryItemObjectType });
      gridControl.Size = new Size(604, 330);
      gridControl.TabIndex = 1;
      gridControl.ToolTipController = toolTipController;
      gridControl.UseDisabledStatePainter = false;
      gridControl.ViewCollection.AddRange(new BaseView[] { gridView });
     
      // 
      // toolTipController
      // 
      this.toolTipController.GetActiveObjectInfo +=new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(this.gridView_GetActiveObjectInfo);
      
      // 
      // SchemaSynchronizationDependenciesPage
      // 
      this.Controls.Add(this.gridControl);
      this.Controls.Add(this.lbDescription);
      this.Location = new Point(0, 0);
      this.Name = "SchemaSynchronizationDependenciesPage";
      this.Padding = new Padding(8);
      this.Size = new Size(620, 386);

      ((System.ComponentModel.ISupportInitialize)(this.gridControl)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemObjectType)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.dtGrid)).EndInit();
      this.ResumeLayout( false );
    }
    #endregion

    #region sequenceIsChanged
    /// <summary>
    /// Set by any check change or cell edit and cleared on each load. SaveState reads it to decide
    /// whether to call ChangeSequence.
    /// </summary>
    private bool sequenceIsChanged = false;
    
    private void gridView_Checked(object sender, CheckChangedEventArgs e)
    {
      this.sequenceIsChanged = true;
    }
    
    private void gridView_CellValueChanged( object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e )
    {
      this.sequenceIsChanged = true;
    }
    #endregion
    
    #region CheckableItem support
    /// <summary>
    /// A group toggle can flip every row, including disabled ones. Disabled items are set back to
    /// the state they had when the page was loaded.
    /// </summary>
    private void gridView_GroupCheckToggled(object sender, GroupCheckToggledEventArgs e)
    {
      foreach (DataRow dr in dtGrid.Rows)
      {
        IncludeCheckableItem item = dr["Include"] as IncludeCheckableItem;
        if (item != null && ! item.Enabled)
        	item.CheckState = item.OldState;
      }
    }
    
    #endregion
  }
}
