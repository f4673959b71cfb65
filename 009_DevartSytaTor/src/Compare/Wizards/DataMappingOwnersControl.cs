/*
 * Shows an editable grid that maps each source schema to a target schema for data comparison, and
 * holds the user's edits until they are written back into the shared SchemaMapping. Each row holds
 * an include checkbox, the source name, the chosen target and a hidden system flag. Target edits
 * are recorded in mapUses as they happen; AcceptChanges then applies them to
 * SchemaMapping.MappingData and reports the affected sources through ChangeMappingFor. After each
 * load, unmap or target change, a status label below the grid lists target schemas that no row
 * points to.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using Devart.ComponentModel.Extensions;
using Devart.SytaTor;
using Devart.SytaTor.Compare;
using Devart.Windows.Forms;
using Devart.Windows.Forms.Data;
using Devart.Windows.Forms.XtraEditors;
using Devart.Shell;
using Devart.Shell.Common.Utils;
using Devart.Shell.Controls;

namespace Devart.SytaTor.Compare.Wizards {
  public class DataMappingOwnersControl : MappingOwnersControl {
    /// <summary>
    /// Grid and DataTable column positions; columnChecked keeps its default of 0, which matches the
    /// check column being added first in InitializeGrid.
    /// </summary>
    protected int
      columnChecked,
      columnSystem = 3;

    /// <summary>
    /// Pending target edits keyed by source schema, where CompareSR.OwnerNotSelected means "unmap";
    /// cleared whenever a new SchemaMapping is assigned or defaults are restored.
    /// </summary>
    private Dictionary<string, string> mapRemoveSchemas = new Dictionary<string, string>();
    private Dictionary<string, string> mapUses = new Dictionary<string, string>(5);

    private DataColumn dataChecked;

    private DataColumn colSystem;

    private RepositoryItemCheckableEdit repositoryItemChecked;

    /// <summary>
    /// Set when any include checkbox changes, so AcceptChanges runs its apply path even when no
    /// target was edited.
    /// </summary>
    protected bool mappingIncludingChanged = false;

    private IList<string> excludeSchemaList;
    private bool defaultsRestored;
    private bool hideSystemSchemas;
    private bool sourceToTarget;
    private IComparisonObjectMapper dataMapping;

    private IContainer components;

    private readonly DStatusLabelControl lbUnmappedSchemas;

    public DataMappingOwnersControl() {
      columnSource = 1;
      columnTarget = 2;

      gridView.CellValueChanged += OnCellValueChanged;
      gridView.CheckChanged += OnCheckChanged;
      gridView.CustomRowFilter += OnCustomRowFilter;

      // Moves the two existing child controls into a three-row layout (Controls[1] on top,
      // Controls[0] filling the middle) so the unmapped-schemas label fits in the bottom row.
      var tlpContainer = new DTableLayoutPanel {
        Name = "tlpContainer",
        Dock = DockStyle.Fill,
        Padding = Padding.Empty
      };

      tlpContainer.InitColumnStyles(1,
        (0, new ColumnStyle(SizeType.Percent, 100)));

      tlpContainer.InitRowStyles(3,
        (1, new RowStyle(SizeType.Percent, 100)));

      Controls[1].Margin = Padding.Empty;
      tlpContainer.Controls.Add(Controls[1], 0, 0);

      Controls[0].Margin = Padding.Empty;
      tlpContainer.Controls.Add(Controls[0], 0, 1);

      lbUnmappedSchemas = new DStatusLabelControl {
        Name = nameof(lbUnmappedSchemas),
        AllowHtmlString = true,
        Margin = new Padding(0, 8, 0, 0)
      };

      tlpContainer.Controls.Add(lbUnmappedSchemas, 0, 2);

      Controls.Add(tlpContainer);

    }

    public bool SourceToTarget {
      get { return sourceToTarget; }
      set { sourceToTarget = value; }
    }

    public IComparisonObjectMapper DataMapping {
      get {
        return dataMapping;
      }
      set {
        dataMapping = value;
      }
    }

    public override ISchemaMapping SchemaMapping {
      get { return base.SchemaMapping; }
      set {
        base.SchemaMapping = value;
        mapUses.Clear();
      }
    }

    public int TotalOwnersCount {
      get { return dataTable.Rows.Count; }
    }

    public int DisplayedOwnersCount {
      get { return gridView.RowCount; }
    }

    public IList<string> ExcludeList {
      get {
        return excludeSchemaList;
      }
      set {
        excludeSchemaList = value;
      }
    }

    public bool HideSystemSchemas {
      get { return hideSystemSchemas; }
      set {
        if (hideSystemSchemas != value) {
          hideSystemSchemas = value;

          // The data-source row index is captured before RefreshData re-runs OnCustomRowFilter and
          // row handles shift; e.g. if data row 4 had handle 2 and two system rows above it become
          // visible, it is refocused at its new handle.
          int focusedRowHandle = gridView.FocusedRowHandle;
          int focusedDataRowIndex = gridView.GetDataSourceRowIndex(focusedRowHandle);

          gridView.RefreshData();

          gridView.FocusedRowHandle = gridView.GetRowHandle(focusedDataRowIndex);
        }
      }
    }

    /// <summary>
    /// True as soon as any row has a non-null Included state; a null state is what rows without a
    /// chosen target get.
    /// </summary>
    public bool HasMappedOwners {
      get {
        for (int i = 0; i < dataTable.Rows.Count; i++) {
          if (((IncludeInfo)dataTable.Rows[i][columnChecked]).Included != null)
            return true;
        }
        return false;
      }
    }

    #region MappingOwnersControl

    public override void RestoreDefaults() {
      base.RestoreDefaults();

      if (SchemaMapping == null)
        return;

      mapUses.Clear();
      defaultsRestored = true;
      UpdateUnmappedReferencedOwnersInfo();
    }

    public override void AcceptChanges() {
      base.AcceptChanges();

      // With nothing edited, only a restore of defaults needs reporting, and then every source in
      // the map is passed to ChangeMappingFor.
      if (mapUses.Count == 0 && !mappingIncludingChanged) {
        if (defaultsRestored)
          SchemaMapping.ChangeMappingFor(new List<string>((ICollection<string>)SchemaMapping.MappingData.SchemasMap.Keys));
        return;
      }

      var mapData = SchemaMapping.MappingData;
      // Existing sources are either removed and moved to the unmapped list, or have their first
      // mapping entry retargeted and marked Manual; unknown sources get a new Manual entry only
      // when a real target was chosen.
      foreach (var source in mapUses.Keys) {
        string target = mapUses[source];
        if (mapData.SchemasMap.ContainsKey(source)) {
          if (target == CompareSR.OwnerNotSelected) {
            mapData.SchemasMap.Remove(source);
            mapData.UnmappedSourceSchemas.Add(source);
          } else {
            mapData.SchemasMap[source][0].TargetSchema = target;
            mapData.SchemasMap[source][0].State = SchemaMappingObjectState.Manual;
            mapData.UnmappedSourceSchemas.Remove(source);
          }
        } else if (target != CompareSR.OwnerNotSelected) {
          SchemaMappingObject obj = new SchemaMappingObject(source, target);
          obj.State = SchemaMappingObjectState.Manual;
          List<SchemaMappingObject> targetlist = new List<SchemaMappingObject>();
          targetlist.Add(obj);
          mapData.SchemasMap.Add(source, targetlist);
        }
      }

      // Runs after the loop, so sources that UpdateMapping adds to mapUses are not reapplied
      // above, but they are still included in the list passed to ChangeMappingFor.
      UpdateMapping();
      SchemaMapping.ChangeMappingFor(new List<string>((ICollection<string>)mapUses.Keys));
    }

    #endregion MappingOwnersControl

    #region protected methods

    protected override void OnRepositoryItemTargetChanged(object repository) {
      ComboBoxEdit cmbTarget = (ComboBoxEdit)repository;
      DataRow row = gridView.GetDataRow(gridView.FocusedRowHandle);

      IncludeInfo obj = (IncludeInfo)row[columnChecked];
      // Choosing a real target includes the row; choosing "not selected" sets the state to null
      // rather than false.
      obj.Included = cmbTarget.SelectedItem != (object)CompareSR.OwnerNotSelected ? (bool?)true : null;

      row.AcceptChanges();

      gridView.CloseEditor();

      base.OnRepositoryItemTargetChanged(repository);

      UpdateUnmappedReferencedOwnersInfo();
    }

    public override void LoadToControls() {
      base.LoadToControls();

      UpdateUnmappedReferencedOwnersInfo();
    }

    public override void UnmapAll() {
      base.UnmapAll();

      UpdateUnmappedReferencedOwnersInfo();
    }

    /// <summary>
    /// Builds the four DataTable columns in the order Checked, Source, Target, System, so their
    /// ordinals match columnChecked, columnSource, columnTarget and columnSystem.
    /// </summary>
    protected override void InitializeGrid() {
      dataChecked = new DataColumn();
      colSource = new DataColumn {
        ColumnName = "Source"
      };
      colTarget = new DataColumn {
        ColumnName = "Target"
      };
      colSystem = new DataColumn();
      repositoryItemChecked = new RepositoryItemCheckableEdit();

      dataTable.Locale = CultureInfo.InvariantCulture;

      dataChecked.DataType = typeof(ICheckable);
      colSystem.DataType = typeof(bool);

      dataTable.Columns.AddRange(new[] { dataChecked, colSource, colTarget, colSystem });

      gridControl.DataSource = dataTable;
      gridView.PopulateColumns(dataTable);

      gridView.Columns[columnChecked].AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;
      gridView.Columns[columnChecked].OptionsColumn.AllowSize = false;
      gridView.Columns[columnChecked].Width = WinUtils.Scale(20);
      gridView.Columns[columnChecked].OptionsColumn.FixedWidth = true;
      gridView.Columns[columnChecked].OptionsColumn.AllowSort = DefaultBoolean.False;
      gridView.Columns[columnChecked].OptionsFilter.AllowFilter = false;
      gridView.Columns[columnChecked].OptionsColumn.ShowCaption = false;
      gridView.Columns[columnChecked].ColumnEdit = repositoryItemChecked;
      gridView.Columns[columnChecked].ToolTip = CompareSR.ExcludeIncludeAll + GlossaryRes.Objects.ToLower();

      gridView.Columns[columnSource].Caption = GlossaryRes.Source;
      gridView.Columns[columnSource].OptionsColumn.AllowSize = true;
      gridView.Columns[columnSource].OptionsColumn.AllowEdit = false;
      gridView.Columns[columnSource].OptionsColumn.AllowFocus = true;
      gridView.Columns[columnSource].OptionsColumn.AllowSort = DefaultBoolean.False;
      gridView.Columns[columnSource].OptionsFilter.AllowFilter = false;
      gridView.Columns[columnSource].OptionsColumn.ReadOnly = true;

      gridView.Columns[columnTarget].Caption = GlossaryRes.Target;
      gridView.Columns[columnTarget].OptionsColumn.AllowSize = true;
      gridView.Columns[columnTarget].OptionsColumn.AllowEdit = true;
      gridView.Columns[columnTarget].OptionsColumn.AllowFocus = true;
      gridView.Columns[columnTarget].OptionsColumn.AllowSort = DefaultBoolean.False;
      gridView.Columns[columnTarget].OptionsFilter.AllowFilter = true;
      gridView.Columns[columnTarget].ColumnEdit = repositoryItemTarget;

      gridView.Columns[columnSystem].Visible = false;

      gridView.AddCheckColumn(gridView.Columns[columnChecked]);
      
      // The grid's find panel searches only the source and target names.
      gridView.SetFindFilterColumns(colSource.ColumnName, colTarget.ColumnName);

      dataTable.AcceptChanges();

      if (!SourceToTarget) {
        gridView.Columns[columnSource].Caption = GlossaryRes.Source;
        gridView.Columns[columnTarget].Caption = GlossaryRes.Target;
        gridView.Columns[columnSystem].Caption = "isSystem";
      }
    }

    protected override void InitializeColumnIndexes() {
      columnSource = 1;
      columnTarget = 2;
    }

    protected override void AddGridItem(string sourceName, SchemaMappingObject schemaMappingObject) {
      // A missing mapping object gives a null include state and the "not selected" target.
      IncludeInfo iInfo = new IncludeInfo(schemaMappingObject?.Included);

      string targetOwner =
        schemaMappingObject?.TargetSchema ?? CompareSR.OwnerNotSelected;

      // The exclude list is searched with upper-cased names, so a row counts as system only if the
      // list stores the name in upper case; either side matching is enough.
      bool isSystem =
        excludeSchemaList != null && (excludeSchemaList.Contains(sourceName.ToUpper()) || excludeSchemaList.Contains(targetOwner.ToUpper()));

      dataTable.Rows.Add(new object[] { iInfo, sourceName, targetOwner, isSystem });
    }

    /// <summary>
    /// Copies each row's checkbox into every mapping entry for its source; an unchecked row also
    /// records its current target in mapUses so AcceptChanges reports that source.
    /// </summary>
    private void UpdateMapping() {
      for (int i = 0; i < dataTable.Rows.Count; i++) {
        DataRow row = dataTable.Rows[i];
        string source = row[colSource] as string;
        IList<SchemaMappingObject> targetlist = null;
        if (SchemaMapping.MappingData.SchemasMap.TryGetValue(source, out targetlist)) {
          foreach (var target in targetlist) {
            target.Included = ((IncludeInfo)row[dataChecked]).CheckState == CheckState.Checked;
            if (!target.Included) {
              mapUses[source] = target.TargetSchema;
            }
          }
        }
      }
    }

    /// <summary>
    /// Rebuilds the dropdown on each open: "not selected" first, then every target schema, leaving
    /// out excluded ones only while system schemas are hidden.
    /// </summary>
    protected override void OnTargetQueryPopUp(object sender, CancelEventArgs e) {
      ComboBoxEdit cmbTarget = (ComboBoxEdit)sender;
      cmbTarget.Properties.Items.Clear();
      cmbTarget.Properties.Items.Add(CompareSR.OwnerNotSelected);

      foreach (string schema in SchemaMapping.MappingData.TargetSchemas.Keys) {
        if (!HideSystemSchemas || excludeSchemaList == null || !excludeSchemaList.Contains(schema.ToUpper()))
          cmbTarget.Properties.Items.Add(schema);
      }
    }

    private void ProcessCellValueChanged(object sender, CellValueChangedEventArgs e) {
      // Only edits to the Target column update the mapping; any other column change only raises
      // OnItemChanged.
      if (e.Column.ColumnHandle == colTarget.Ordinal) {
        string source = (string)gridView.GetRowCellValue(e.RowHandle, colSource.ColumnName);
        string newTarget = (string)e.Value;
        mapUses[source] = newTarget;

        // Keeps each target used by at most one source: if B is set to X while A already maps to
        // X, A is reset to "not selected" and its include state is cleared.
        if (newTarget != CompareSR.OwnerNotSelected) {
          for (int i = 0; i < dataTable.Rows.Count; i++) {
            DataRow tmpRow = dataTable.Rows[i];
            int tmpRowHdl = gridView.GetRowHandle(i);
            if (tmpRowHdl != e.RowHandle && string.Compare((string)tmpRow[columnTarget], newTarget) == 0) {
              ((IncludeInfo)tmpRow[columnChecked]).Included = null;
              // Visible rows are changed through the grid, which raises CellValueChanged again and
              // records the reset in mapUses; rows hidden by the filter have no valid handle, so
              // the table and mapUses are updated directly.
              if (gridView.IsValidRowHandle(tmpRowHdl))
                gridView.SetRowCellValue(tmpRowHdl, gridView.Columns[columnTarget],
                  CompareSR.OwnerNotSelected);
              else {
                tmpRow[columnTarget] = CompareSR.OwnerNotSelected;
                mapUses[(string)tmpRow[columnSource]] = CompareSR.OwnerNotSelected;
              }
            }
          }
        }

        // Refreshes the header check state after include states were changed directly, without
        // going through the grid.
        gridView.UpdateCheckStates(gridView.Columns[columnChecked]);
      }

      OnItemChanged();
    }

    /// <summary>
    /// Checkbox changes are not stored in mapUses; UpdateMapping reads them from the rows during
    /// AcceptChanges.
    /// </summary>
    private void OnCheckChanged(object sender, CheckChangedEventArgs e) {
      mappingIncludingChanged = true;
      OnItemChanged();
    }

    private void OnCellValueChanged(object sender, CellValueChangedEventArgs e) {
      ProcessCellValueChanged(sender, e);
    }

    /// <summary>
    /// When hiding is on, rows flagged as system are hidden by this handler and marked handled;
    /// other rows are left to the grid's normal filter.
    /// </summary>
    private void OnCustomRowFilter(object sender, RowFilterEventArgs e) {
      if (HideSystemSchemas) {
        e.Visible = !(bool)gridView.GetListSourceRowCellValue(e.ListSourceRow, gridView.Columns[columnSystem]);
        e.Handled = !e.Visible;
      }
    }

    /// <summary>
    /// An invalid handle counts as not system, so the cell is never read for it.
    /// </summary>
    private bool IsSystemRow(int listHandle) {
      return gridView.IsValidRowHandle(listHandle) &&
             (bool)gridView.GetRowCellValue(listHandle, gridView.Columns[columnSystem]);
    }

    /// <summary>
    /// Collects every target chosen in the grid and warns about target schemas that no row uses,
    /// passing their names through JoinNames with bold markup; with none left, the status is
    /// cleared.
    /// </summary>
    private void UpdateUnmappedReferencedOwnersInfo() {
      HashSet<string> referencedSchemas = new HashSet<string>();

      foreach (DataRow row in dataTable.Rows)
        referencedSchemas.Add(row[colTarget] as string);

      List<string> unreferencedSchemas = new List<string>(SchemaMapping.MappingData.TargetSchemas.Count);

      foreach (string schema in SchemaMapping.MappingData.TargetSchemas.Keys)
        if (!referencedSchemas.Contains(schema))
          unreferencedSchemas.Add(schema);

      lbUnmappedSchemas.Status = unreferencedSchemas.Count > 0
        ? new Status(StatusKind.Warning, string.Format(CompareSR.UnmappedSchemasMessage, unreferencedSchemas.JoinNames("<b>{0}</b>", null, 5)))
        : null;
    }

    #endregion

    protected override void Dispose(bool disposing) {
      if (disposing && components != null)
        components.Dispose();

      base.Dispose(disposing);
    }
  }
}
