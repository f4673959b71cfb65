/*
 * Binds a two-column DataTable of source and target owner names to the grid and rebuilds it from
 * the SchemaMapping's mapping data. The target column is edited through a combo box editor, and
 * each of its value changes raises ItemChanged. Assigning SchemaMapping stores a clone of its
 * mapping data, which Cancel writes back later. RestoreDefaults and BeginRefresh clear the rows
 * and, when AllowRefreshCircle is set, show a wait overlay that LoadMapping closes through
 * EndRefresh. Derived controls can change the column indexes, the rows added, the popup and change
 * handling through virtual members.
 */
using System.ComponentModel;
using Devart.SytaTor.Compare;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using Devart.Shell.Controls;



#region System

using System;
using System.Data;
using System.Collections.Generic;
using System.Globalization;
using System.Drawing;
using System.ComponentModel.Design;
using System.Windows.Forms;

#endregion

#region Devart

using Devart.SytaTor;
using Devart.SytaTor.Interfaces;
using Devart.Shell;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Repository;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.Utils;
using System.Data.Common;
using Devart.SytaTor.DbObjects;
using System.Linq;

#endregion


namespace Devart.SytaTor.Compare.Wizards
{
    /// <summary>
    /// Represents a control for schema objects mapping.
    /// </summary>
    public partial class MappingOwnersControl : ScalableControl
    {
        /// <summary>
        /// Indexes into gridView.Columns that every column lookup here uses.
        /// InitializeColumnIndexes resets them, and derived classes can override it to move the
        /// columns.
        /// </summary>
        protected int columnSource = 0;
        protected int columnTarget = 1;

        /// <summary>
        /// Rows hold the source name and the target name as plain strings. The object is created
        /// once in the constructor and reused by every reload.
        /// </summary>
        protected DataTable dataTable;
        protected DataColumn colSource;
        protected DataColumn colTarget;

        /// <summary>
        /// Initializes a new instance of the <see cref="MappingOwnersControl"/> class
        /// </summary>
        public MappingOwnersControl()
        {
            // Indexes are set first because InitializeGrid reads them. The table must exist before
            // InitializeGrid adds columns to it and binds it.
            this.InitializeColumnIndexes();
            this.InitializeComponent();
            this.InitializeResources();
            this.dataTable = new DataTable();
            this.InitializeGrid();
            gridView.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
        }

        /// <summary>
        /// Releases the unmanaged resources that are used by the object and, optionally, releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        #region Properties

        /// <summary>
        /// Gets or sets the schema mapping.
        /// </summary>
        /// <value>The schema mapping.</value>
        public virtual ISchemaMapping SchemaMapping
        {
            get
            {
                return schemaMapping;
            }
            set
            {
                // A clone is taken on every non-null assignment, so Cancel returns to the state at
                // the last assignment. Assigning null keeps the earlier copy, and the cast throws
                // if MappingData is not ICloneable.
                this.schemaMapping = value;
                if (schemaMapping != null)
                {
                    mappingDataCopy = ((ICloneable)schemaMapping.MappingData).Clone() as ISchemaMappingData;
                }
            }
        }

        protected ISchemaMapping schemaMapping;
        private ISchemaMappingData mappingDataCopy;

        /// <summary>
        /// Gets or sets a value whether to show the rotation.
        /// </summary>
        /// <value><c>true</c> if a wait indicator is shown while refreshing; otherwise, <c>false</c>.</value>
        public bool AllowRefreshCircle
        {
            get { return allowRefreshCircle; }
            set { allowRefreshCircle = value; }
        }

        /// <summary>
        /// Gates the wait overlay. When false, BeginRefresh does nothing at all, not even clearing
        /// the rows.
        /// </summary>
        private bool allowRefreshCircle;
        private WaitOverlayControlHandle waitOverlayControlHandle;
        /// <summary>
        /// True only between a BeginRefresh that showed the overlay and the next EndRefresh, so
        /// EndRefresh closes only an overlay that was opened.
        /// </summary>
        private bool beginRefresh;

        public string SourceColumnName
        {
            get
            {
                // After InitializeGrid this returns "Source". It returns an empty string while the
                // grid has too few columns.
                if (gridView.Columns.Count > columnSource)
                {
                    return gridView.Columns[columnSource].FieldName;
                }
                return string.Empty;
            }
        }

        public string TargetColumnName
        {
            get
            {
                if (gridView.Columns.Count > columnTarget)
                {
                    return gridView.Columns[columnTarget].FieldName;
                }
                return string.Empty;
            }
        }

        public string FindFilterText
        {
            get { return gridView.FindFilterText; }
            set { gridView.FindFilterText = value; }
        }

        public string DisplayEmptyGridMessage
        {
            get
            {
                return this.lbSpecifyConnections.Text;
            }
            set
            {
                // The label is hidden for a null or empty message. Its position is recomputed
                // after the text is assigned, so the centering reads the label's width at that
                // point.
                this.lbSpecifyConnections.Visible = !string.IsNullOrEmpty(value);
                this.lbSpecifyConnections.Text = value;
                SetEmptyDirectoryInstructionsLocation();
            }
        }

        public void SetTargetToSourceDirection()
        {
            // Only the captions swap. Field names and data stay put, so the column at columnSource
            // still holds source names.
            gridView.Columns[columnSource].Caption = GlossaryRes.Target;
            gridView.Columns[columnTarget].Caption = GlossaryRes.Source;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Load mapping from mapping data. This method is used in both ways: for clients that have visual control 
        /// and for clients that don't have visual controls.
        /// </summary>
        public virtual void LoadToControls()
        {
            // SchemaMapping must be assigned first, because LoadMapping reads its MappingData
            // straight away.
            LoadMapping();
        }

        public void HideCaption()
        {
            // Layout is suspended so that hiding the caption and filling the space with the grid
            // take effect in one pass.
            SuspendLayout();
            lbSpecifyOwners.Visible = false;
            gridControl.Dock = DockStyle.Fill;
            ResumeLayout();
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Initializes the grid.
        /// </summary>
        protected virtual void InitializeGrid()
        {
            // PopulateColumns creates the grid columns in DataTable order. That puts Source at
            // index 0 and Target at index 1, matching the default indexes used below.
            colSource = new DataColumn();
            colSource.ColumnName = "Source";

            colTarget = new DataColumn();
            colTarget.ColumnName = "Target";

            dataTable.Locale = CultureInfo.InvariantCulture;

            dataTable.Columns.AddRange(new DataColumn[] { colSource, colTarget });

            gridControl.DataSource = dataTable;
            gridView.PopulateColumns(dataTable);

            #region Source

            gridView.Columns[columnSource].Caption = GlossaryRes.Source;
            gridView.Columns[columnSource].OptionsColumn.AllowSize = false;
            gridView.Columns[columnSource].OptionsColumn.AllowEdit = false;
            gridView.Columns[columnSource].OptionsColumn.AllowFocus = true;
            gridView.Columns[columnSource].OptionsColumn.AllowSort = DefaultBoolean.False;
            gridView.Columns[columnSource].OptionsFilter.AllowFilter = false;
            gridView.Columns[columnSource].OptionsColumn.ReadOnly = true;
            
            #endregion

            #region Target

            gridView.Columns[columnTarget].Caption = GlossaryRes.Target;
            gridView.Columns[columnTarget].OptionsColumn.AllowSize = false;
            gridView.Columns[columnTarget].OptionsColumn.AllowEdit = true;
            gridView.Columns[columnTarget].OptionsColumn.AllowFocus = true;
            gridView.Columns[columnTarget].OptionsColumn.AllowSort = DefaultBoolean.False;
            gridView.Columns[columnTarget].OptionsFilter.AllowFilter = false;
            // Target values are chosen only through this combo. Its QueryPopUp and
            // EditValueChanged events reach the virtual hooks at the end of the class.
            gridView.Columns[columnTarget].ColumnEdit = repositoryItemTarget;

            #endregion
            
            // The find panel searches both columns by their DataTable names.
            gridView.SetFindFilterColumns(colSource.ColumnName, colTarget.ColumnName);

            this.dataTable.AcceptChanges();
        }

        /// <summary>
        /// Initializes the column indexes.
        /// </summary>
        /// <remarks>
        /// Description: The collection of visible columns can be modified,
        /// therefore, the indexes of columns can also change.</remarks>
        protected virtual void InitializeColumnIndexes()
        {
            this.columnSource = 0;
            this.columnTarget = 1;
        }

        /// <summary>
        /// Accepts the changes to the mapping, represented by the visual state of the control.
        /// </summary>
        public virtual void AcceptChanges()
        {
        }
        
        /// <summary>
        /// Restore mapping to default state.
        /// </summary>
        public virtual void RestoreDefaults()
        {
            // With no mapping there is nothing to recompute or show.
            if (schemaMapping == null)
            {
                return;
            }

            // This order matters. BeginRefresh may clear rows and show the overlay, the open
            // in-place editor is closed, and MapSchemas(true) recomputes the mapping. LoadMapping
            // then rebuilds the rows and closes the overlay.
            BeginRefresh();
            gridView.HideEditor();
            schemaMapping.MapSchemas(true);
            LoadMapping();
        }

        /// <summary>
        /// Cancels the changes made by end-user.
        /// </summary>
        public void Cancel()
        {
            // Puts back the clone taken when SchemaMapping was set. The grid is not reloaded here.
            schemaMapping.MappingData = mappingDataCopy;
        }

        public virtual void UnmapAll()
        {
            // With the map empty, the reload gives every source schema one row showing the
            // OwnerNotSelected text.
            schemaMapping.MappingData.SchemasMap.Clear();
            LoadMapping();
        }

        public void Clear()
        {
            // Removes the rows but keeps the columns and the binding.
            dataTable.Clear();
        }

        public void BeginRefresh()
        {
            if (allowRefreshCircle)
            {
                beginRefresh = true;
                // The rows are emptied while the overlay is up; LoadMapping fills them again.
                waitOverlayControlHandle = WaitOverlayControl.Show(this, 300);
                Clear();
            }
        }

        public void EndRefresh()
        {
            if (allowRefreshCircle && beginRefresh)
            {
                // Close takes the handle by ref.
                WaitOverlayControl.Close(ref waitOverlayControlHandle);
                beginRefresh = false;
            }
        }

        #endregion
        
        #region Private Load Methods

        private void LoadMapping()
        {
            // Nothing is loaded while either side's schema list is missing. An overlay opened by
            // BeginRefresh is still closed before returning.
            if (schemaMapping.MappingData.SourceSchemas == null || schemaMapping.MappingData.TargetSchemas == null)
            {
                EndRefresh();
                return;
            }
            // The grid is detached while rows are rebuilt and reattached afterward.
            gridControl.DataSource = null;
            int focusedRowHandle = -1;
            int rowWithChangedSelection = -1;
            // Only a data row's handle is remembered, and it is kept as a position. After the
            // rebuild, focus returns to the same row number, which may now show a different
            // source.
            if (gridView.IsDataRow(gridView.FocusedRowHandle))
            {
                focusedRowHandle = gridView.FocusedRowHandle;
            }
            dataTable.Rows.Clear();
            // Row order follows SourceSchemas.Keys. A source with several mappings yields several
            // rows. For example, A mapped to X and Y plus an unmapped B give (A,X), (A,Y) and (B,
            // OwnerNotSelected).
            foreach (string source in schemaMapping.MappingData.SourceSchemas.Keys)
            {
                IList<SchemaMappingObject> mappings;
                if (schemaMapping.MappingData.SchemasMap.TryGetValue(source, out mappings))
                {
                    foreach (SchemaMappingObject mappingObject in mappings)
                    {
                        AddGridItem(source, mappingObject);
                        // Records the table index of the first Included mapping. If the third row
                        // added is the first Included one, Count - 1 gives 2. This index is used
                        // only when no focused row was remembered.
                        if (mappingObject.Included && rowWithChangedSelection == -1)
                        {
                            rowWithChangedSelection = dataTable.Rows.Count - 1;
                        }
                    }
                }
                else
                {
                    AddGridItem(source, null);
                }
            }
            gridControl.DataSource = dataTable;
            if (focusedRowHandle >= 0)
            {
                gridView.FocusedRowHandle = focusedRowHandle;
                gridView.SelectRow(focusedRowHandle);
            }
            else if (rowWithChangedSelection > -1)
            {
                // GetRowHandle converts the DataTable index into the view's row handle before
                // focusing and selecting it.
                gridView.FocusedRowHandle = gridView.GetRowHandle(rowWithChangedSelection);
                gridView.SelectRow(gridView.FocusedRowHandle);
            }
            EndRefresh();
        }

        #endregion

        #region Set Missing Mapping methods

        /// <summary>
        /// Sets empty source directory instructions location.
        /// </summary>
        private void SetEmptyDirectoryInstructionsLocation()
        {
            // Centers the label horizontally, and its top sits at mid-height, all with integer
            // division. For a 415x250 grid and a 100-pixel label, the result is x = 207 - 50 = 157
            // and y = 125.
            lbSpecifyConnections.Location = new Point((gridControl.Width / 2) - (lbSpecifyConnections.Width / 2), gridControl.Height / 2);
        }

        #endregion

        /// <summary>
        /// A null mapping object produces the OwnerNotSelected placeholder as the target text.
        /// Otherwise the mapping's TargetSchema is shown.
        /// </summary>
        protected virtual void AddGridItem(string sourceName, SchemaMappingObject schemaMappingObject)
        {
            string targetName = schemaMappingObject != null ? schemaMappingObject.TargetSchema : CompareSR.OwnerNotSelected;
            dataTable.Rows.Add(new object[] { sourceName, targetName });
        }

        public event EventHandler ItemChanged;

        /// <summary>
        /// Raised with this control as the sender and empty arguments; nothing happens if no
        /// handler is attached.
        /// </summary>
        protected void OnItemChanged()
        {
            if (ItemChanged != null)
            {
                ItemChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Called for every combo EditValueChanged with the editor as the argument. The base
        /// version only raises ItemChanged and does not write the value into the mapping.
        /// </summary>
        protected virtual void OnRepositoryItemTargetChanged(object repository)
        {
            this.OnItemChanged();
        }

        /// <summary>
        /// The base version leaves the popup unchanged. Overrides receive the CancelEventArgs, so
        /// they can fill the combo or cancel the popup.
        /// </summary>
        protected virtual void OnTargetQueryPopUp(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        /// <summary>
        /// Event for column width changed. This method is executed when column with width was changed. 
        /// The repository width is updated to the current column width.
        /// </summary>
        /// <param name="e">grid view column event argument. </param>
        protected virtual void OnColumnWidthChanged(DevExpress.XtraGrid.Views.Base.ColumnEventArgs e)
        {
            // Only Target column resizes matter. The popup takes the column's visible width and
            // keeps its current height.
            if (e.Column.FieldName == colTarget.ColumnName)
            {
                repositoryItemTarget.PopupFormSize = new System.Drawing.Size(gridView.Columns[colTarget.ColumnName].VisibleWidth, repositoryItemTarget.PopupFormSize.Height);
            }
        }

        /// <summary>
        /// Forwards to the virtual hook so derived controls decide how a target change is handled.
        /// </summary>
        private void repositoryItemTarget_EditValueChanged(object sender, EventArgs e)
        {
            OnRepositoryItemTargetChanged(sender);
        }

        /// <summary>
        /// Forwards to the virtual hook before the combo opens.
        /// </summary>
        private void repositoryItemTarget_QueryPopUp(object sender, System.ComponentModel.CancelEventArgs e)
        {
            OnTargetQueryPopUp(sender, e);
        }
    }
}
