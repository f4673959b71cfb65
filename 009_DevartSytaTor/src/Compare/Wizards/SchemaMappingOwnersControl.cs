/*
 * Edits schema mappings in a grid where each row pairs a source schema with a target schema or the
 * not-selected placeholder, with a new-item row at the bottom for adding pairs. Each combo list is
 * rebuilt on opening from the MappingData schema names, minus values that other rows already pair
 * with the same partner. AcceptChanges writes the rows back into MappingData, and RefreshGrid
 * drops rows naming schemas no longer known. StartWait and EndWait bracket loading with the grid
 * disabled under a wait overlay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Grid;
using Devart.Shell.Controls;

namespace Devart.SytaTor.Compare.Wizards
{
  public class SchemaMappingOwnersControl : MappingOwnersControl
  {
    private WaitOverlayControlHandle waitOverlayHandle;
    private RepositoryItemComboBox repositoryItemSource;
    private IContainer components;

    public SchemaMappingOwnersControl()
    {
      // Must run first, because it creates repositoryItemSource, which is bound to the source
      // column below.
      InitializeComponent();

      gridView.Columns[columnSource].Caption = CompareSR.SchemaMappingSourceSchema;
      gridView.Columns[columnSource].ColumnEdit = repositoryItemSource;
      gridView.Columns[columnSource].OptionsColumn.AllowEdit = true;
      gridView.Columns[columnSource].OptionsColumn.ReadOnly = false;
      gridView.Columns[columnTarget].Caption = CompareSR.SchemaMappingTargetSchema;
      dataTable.TableNewRow += DataTableNewRow;
      repositoryItemTarget.CloseUp += OnTargetCloseUp;
      repositoryItemSource.CloseUp += OnSourceCloseUp;
    }

    /// <summary>
    /// First pass, after the base commit. A source schema counts as included when a row with the
    /// same name (compared case-sensitively) has a real target. Each such pair missing from its
    /// SchemasMap list is added, as Original when the names match and Modified otherwise. A pair
    /// already present keeps its state, so duplicate rows add nothing.
    /// </summary>
    public override void AcceptChanges()
    {
      base.AcceptChanges();

      string targetSchema = null;
      string sourceSchema = null;
      List<string> includedSchemas = new List<string>();

      IList<SchemaMappingObject> objects;
      foreach (KeyValuePair<string, string> sourceSchemasElem in this.schemaMapping.MappingData.SourceSchemas)
      {
        sourceSchema = sourceSchemasElem.Key;
        foreach (DataRow row in dataTable.Rows)
        {
          if (sourceSchema == row[columnSource].ToString())
          {
            targetSchema = row[columnTarget].ToString();
            if (targetSchema != CompareSR.OwnerNotSelected)
            {
              includedSchemas.Add(sourceSchema);
              if (this.schemaMapping.MappingData.SchemasMap.TryGetValue(sourceSchema, out objects))
              {
                SchemaMappingObject existingObject = null;
                foreach (SchemaMappingObject mappingObj in objects)
                {
                  if (mappingObj.TargetSchema == targetSchema)
                  {
                    existingObject = mappingObj;
                    break;
                  }
                }
                if (existingObject == null)
                {
                  existingObject = new SchemaMappingObject(sourceSchema, targetSchema);
                  existingObject.State = (sourceSchema == targetSchema) ? SchemaMappingObjectState.Original : SchemaMappingObjectState.Modified;
                  objects.Add(existingObject);
                }
              }
              else
              {
                objects = new List<SchemaMappingObject>();
                objects.Add(new SchemaMappingObject(sourceSchema, targetSchema));
                objects[0].State = (sourceSchema == targetSchema) ? SchemaMappingObjectState.Original : SchemaMappingObjectState.Modified;
                this.schemaMapping.MappingData.SchemasMap.Add(sourceSchema, objects);
              }
            }
          }
        }
      }
      // Second pass rebuilds UnmappedSourceSchemas and prunes SchemasMap. Example: with
      // SourceSchemas A and B and rows A→X and B→placeholder, A→X is added as Modified if absent.
      // B becomes unmapped and loses its SchemasMap entry, and an older A→A object is dropped
      // because no row still holds it.
      this.schemaMapping.MappingData.UnmappedSourceSchemas.Clear();

      foreach (KeyValuePair<string, string> sourceSchemasElem in this.schemaMapping.MappingData.SourceSchemas)
      {
        if (!includedSchemas.Contains(sourceSchemasElem.Key))
        {
          this.schemaMapping.MappingData.UnmappedSourceSchemas.Add(sourceSchemasElem.Key);
          this.schemaMapping.MappingData.SchemasMap.Remove(sourceSchemasElem.Key);
        }
        else if (this.schemaMapping.MappingData.SchemasMap.TryGetValue(sourceSchemasElem.Key, out objects))
        {
          // Walks backwards so RemoveAt does not shift objects still to be checked. This row match
          // ignores case, unlike the first pass.
          for (int i = objects.Count - 1; i >= 0; i--)
          {
            bool found = false;
            foreach (DataRow row in dataTable.Rows)
            {
              if (string.Equals(row[columnSource].ToString(), objects[i].SourceSchema, StringComparison.OrdinalIgnoreCase) &&
                    string.Equals(row[columnTarget].ToString(), objects[i].TargetSchema, StringComparison.OrdinalIgnoreCase))
              {
                found = true;
                break;
              }
            }
            if (!found)
              objects.RemoveAt(i);
          }
        }
      }
    }

    public void RefreshGrid()
    {
      if (dataTable == null)
        return;
      // Stale rows are copied to a list before any is deleted, so the row collection is not
      // changed while enumerated. The finally block ends the grid update even if a delete throws.
      List<DataRow> rows = dataTable.Rows.OfType<DataRow>().Where(CheckSchemasMapping).ToList();
      if (rows.Count == 0)
        return;
      gridControl.BeginUpdate();
      try
      {
        rows.ForEach(r => r.Delete());
      }
      finally { gridControl.EndUpdate(); }
    }

    /// <summary>
    /// Pair each call with EndWait, which closes the stored overlay handle and re-enables the grid.
    /// Pass false to keep the current rows under the overlay.
    /// </summary>
    public void StartWait(bool clearTable = true)
    {
      if (clearTable)
        dataTable.Rows.Clear();
      gridControl.Enabled = false;
      waitOverlayHandle = WaitOverlayControl.Show(gridControl, 0);
    }

    public void EndWait()
    {
      WaitOverlayControl.Close(ref waitOverlayHandle);
      gridControl.Enabled = true;
    }

    /// <summary>
    /// With isSourceList true, the focused row's source is compared and target values are removed;
    /// otherwise the reverse. A value goes if another row with the same compared value already uses
    /// it, and the placeholder never goes. Example: with rows A→X and A→Y and a focused row with
    /// source A, the list placeholder, X, Y, Z leaves placeholder and Z.
    /// </summary>
    private void FillRepositoryItem(ComboBoxEdit comboBoxEdit, DataRow row, bool isSourceList)
    {
      int comboColumn = isSourceList ? columnSource : columnTarget;
      int selectedRowColumn = isSourceList ? columnTarget : columnSource;
      if (row != null)
      {
        foreach (DataRow dataRow in dataTable.Rows)
        {
          var schema = dataRow[selectedRowColumn].ToString();
          int index = comboBoxEdit.Properties.Items.IndexOf(schema);
          if (schema != CompareSR.OwnerNotSelected && dataRow != row && (index >= 0 && index < comboBoxEdit.Properties.Items.Count
              && comboBoxEdit.Properties.Items[index] == schema) && string.CompareOrdinal(dataRow[comboColumn].ToString(), row[comboColumn].ToString()) == 0)
            comboBoxEdit.Properties.Items.Remove(schema);
        }
      }
    }

    /// <summary>
    /// The list can't open until the focused row has a source. The placeholder is always offered
    /// first, so a pair can be cleared.
    /// </summary>
    protected override void OnTargetQueryPopUp(object sender, CancelEventArgs e)
    {
      ComboBoxEdit comboBoxEdit = (ComboBoxEdit)sender;
      comboBoxEdit.Properties.Items.Clear();

      DataRow row = gridView.GetDataRow(gridView.FocusedRowHandle);
      if (row == null || row[columnSource] == DBNull.Value)
      {
        e.Cancel = true;
        return;
      }

      comboBoxEdit.Properties.Items.Add(CompareSR.OwnerNotSelected);

      foreach (string targetElem in this.schemaMapping.MappingData.TargetSchemas.Keys)
        comboBoxEdit.Properties.Items.Add(targetElem);

      FillRepositoryItem(comboBoxEdit, row, true);
    }

    protected override void OnResize(EventArgs e)
    {
      if (repositoryItemSource != null)
      {
        repositoryItemSource.PopupFormSize = new Size(10, 10);
        repositoryItemSource.PopupFormSize = new Size(0, 0);
      }
      base.OnResize(e);
    }

    private void OnSourceQueryPopUp(object sender, CancelEventArgs e)
    {
      ComboBoxEdit comboBoxEdit = (ComboBoxEdit)sender;
      comboBoxEdit.Properties.Items.Clear();

      foreach (string sourceElem in this.schemaMapping.MappingData.SourceSchemas.Keys)
        comboBoxEdit.Properties.Items.Add(sourceElem);

      FillRepositoryItem(comboBoxEdit, gridView.GetDataRow(gridView.FocusedRowHandle), false);
    }

    /// <summary>
    /// Only signals a change when the chosen value differs from the cell; unlike the target
    /// handler, it doesn't write the cell.
    /// </summary>
    private void OnSourceCloseUp(object sender, CloseUpEventArgs e)
    {
      DataRow row = gridView.GetDataRow(gridView.FocusedRowHandle);
      if (row != null && row[columnSource] != e.Value)
      {
        OnItemChanged();
      }
    }

    /// <summary>
    /// A cleared value (DBNull) is stored as the placeholder, and a change is signalled only when
    /// the cell differs. The focused row handle is saved before RefreshData and restored after it.
    /// </summary>
    private void OnTargetCloseUp(object sender, CloseUpEventArgs e)
    {
      DataRow row = gridView.GetDataRow(gridView.FocusedRowHandle);
      if (row == null || row[columnSource] == DBNull.Value)
        return;

      int rowHandle = gridView.FocusedRowHandle;

      string targetSchema;
      if (e.Value == DBNull.Value)
        targetSchema = CompareSR.OwnerNotSelected;
      else
        targetSchema = (string)e.Value;

      if (row[columnTarget] != targetSchema)
      {
        row[columnTarget] = targetSchema;
        OnItemChanged();
      }

      gridView.RefreshData();
      gridView.FocusedRowHandle = rowHandle;
    }

    /// <summary>
    /// New rows start unmapped, because AcceptChanges ignores a row whose target is the
    /// placeholder.
    /// </summary>
    private void DataTableNewRow(object sender, DataTableNewRowEventArgs e)
    {
      e.Row[columnTarget] = CompareSR.OwnerNotSelected;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
        components.Dispose();

      base.Dispose(disposing);
    }

    #region Implementation

    /// <summary>
    /// The source editor hides its text box so values can only be picked from the list. It opens on
    /// a single click and rebuilds its items through OnSourceQueryPopUp.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.repositoryItemSource = new RepositoryItemComboBox();
      ((ISupportInitialize)(gridControl)).BeginInit();
      ((ISupportInitialize)(gridView)).BeginInit();
      ((ISupportInitialize)(this.repositoryItemSource)).BeginInit();
      this.SuspendLayout();
      //
      // gridControl
      //
      this.gridControl.RepositoryItems.AddRange(new RepositoryItem[] {this.repositoryItemSource});
      // 
      // repositoryItemSource
      // 
      this.repositoryItemSource.TextEditStyle = TextEditStyles.HideTextEditor;
      this.repositoryItemSource.Name = "repositoryItemSource";
      this.repositoryItemSource.Buttons.AddRange(new[] { new EditorButton(ButtonPredefines.Combo) });
      this.repositoryItemSource.ShowDropDown = ShowDropDown.SingleClick;
      this.repositoryItemSource.QueryPopUp += OnSourceQueryPopUp;
      this.gridView.OptionsView.NewItemRowPosition = NewItemRowPosition.Bottom;
      ((ISupportInitialize)(gridControl)).EndInit();
      ((ISupportInitialize)(gridView)).EndInit();
      ((ISupportInitialize)(this.repositoryItemSource)).EndInit();
      this.ResumeLayout(false);
      
    }
    #endregion
    /// <summary>
    /// True for a stale row: its source is neither a known source schema nor the placeholder, or
    /// its target is neither a known target schema nor the placeholder (&amp;&amp; binds tighter
    /// than ||). A row old→X whose source has left SourceSchemas returns true, and RefreshGrid
    /// deletes it.
    /// </summary>
    private bool CheckSchemasMapping(DataRow row)
    {
      return !this.schemaMapping.MappingData.SourceSchemas.ContainsKey(row[columnSource].ToString()) && row[columnSource].ToString() != CompareSR.OwnerNotSelected
             || !this.schemaMapping.MappingData.TargetSchemas.ContainsKey(row[columnTarget].ToString()) && row[columnTarget].ToString() != CompareSR.OwnerNotSelected;
    }
  }
}
