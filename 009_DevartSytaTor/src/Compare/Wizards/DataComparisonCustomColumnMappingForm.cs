/*
 * Edits how the columns of one data comparison pair up. Each grid row joins a source column to a
 * target column and has four tri-state cells held as IncludeNulableInfo objects: Include, Key,
 * Comp and Sync. FillColumnsGrid builds the rows from the working copy and fills the key combo.
 * The cell, target and key-combo handlers keep the cells of a row consistent with each other and
 * mark the form modified. When the dialog closes, BeforeClose writes the rows back into the
 * original object. btOk_Click copies the working exclusion reasons back before the base handler
 * runs.
 */
using Devart.SytaTor;
using Devart.SytaTor.Compare;
using Devart.SytaTor.DbObjects;
using Devart.Shell;
using Devart.Shell.Common.Utils;
using Devart.Shell.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using CheckEdit = DevExpress.XtraEditors.CheckEdit;
using ImageComboBoxEdit = DevExpress.XtraEditors.ImageComboBoxEdit;


namespace Devart.SytaTor.Compare.Wizards
{
    /// <summary>
    /// Mapping dialog for table data comparison. It adds a combo for the comparison key and three
    /// check columns (Key, Comp, Sync) to the base dialog's grid.
    /// </summary>
    public class DataComparisonCustomColumnMappingForm : DatabaseComparisonCustomColumnMappingForm
    {
        #region fields

        private DevExpress.XtraEditors.LabelControl lbKeys;
        /// <summary>
        /// Holds KeyColumnSpecimen items. SelectedKey casts its EditValue, so it must never be left
        /// empty; InitializeKeysCombo falls back to CustomKeyColumnSpecimen for that reason.
        /// </summary>
        private DevExpress.XtraEditors.ComboBoxEdit cbKeys;


        /// <summary>
        /// Tri-state editor for the Include column. InitializeComponent shows a null value as
        /// grayed.
        /// </summary>
        protected RepositoryItemCheckableEdit repositoryItemInclude;
        /// <summary>
        /// Check editors for the Key, Comp and Sync cells. Each one is wired to its own
        /// EditValueChanged handler.
        /// </summary>
        protected RepositoryItemCheckableEdit repositoryItemKey;
        protected RepositoryItemCheckableEdit repositoryItemComp;
        protected RepositoryItemCheckableEdit repositoryItemSync;

        /// <summary>
        /// Indexes of the Key, Comp and Sync cells in dtColumns. FillColumnGridRow adds values in
        /// the order Include, source, target, saved index, Key, Comp, Sync, so these three land at
        /// 4, 5 and 6.
        /// </summary>
        private static int colKey = 4;
        private static int colComp = 5;
        private static int colSync = 6;

        #endregion

        #region constructors

        /// <summary>
        /// Registers the four check editors with the form's Components collection.
        /// </summary>
        public DataComparisonCustomColumnMappingForm(IIocContainer container)
            : base(container)
        {
            Components.Add(repositoryItemKey);
            Components.Add(repositoryItemComp);
            Components.Add(repositoryItemSync);
            Components.Add(repositoryItemInclude);
        }
        #endregion
        #region properties

        /// <summary>
        /// Name of the key picked in the combo. The value "Columns" stands for a key made of the
        /// columns checked in the Key cells.
        /// </summary>
        protected string SelectedKey
        {
            get { return ((KeyColumnSpecimen)cbKeys.EditValue).Key; }
        }
        /// <summary>
        /// Reads the flag from the working copy, not from the original object.
        /// </summary>
        protected override bool CustomColumnMapped
        {
            get
            {
                return ((DataComparisonObject)comparisonObjectTemp).CustomColumnMapped;
            }
        }

        #endregion

        /// <summary>
        /// Rebuilds the original object's MappedColumns from the grid rows. It then adds target
        /// columns no row uses, and finally sets either the checked key columns or the chosen named
        /// key. When nothing was modified, or the dialog was cancelled, the original object is left
        /// untouched.
        /// </summary>
        protected override void BeforeClose()
        {
            if (!modified || (DialogResult == DialogResult.Cancel))
                return;

            DataComparisonObject origin = (DataComparisonObject)comparisonObjectOriginal;
            DataComparisonObject updated = (DataComparisonObject)comparisonObjectTemp;
            // True when the dialog edits a separate working copy rather than the original object
            // itself.
            bool isFormSingleObject = updated != comparisonObjectOriginal;
            bool isChanged = isFormSingleObject && modified && !btReset.Enabled;

            // The key is set before isUseCustomColumnMapped is read, so that flag reflects the key
            // just applied.
            if (customMapped && (SelectedKey == "Columns"))
                origin.SetUniqueKey("Columns", false);
            else if (isFormSingleObject)
                origin.SetUniqueKey(updated.UniqueKey, false);

            bool isUseCustomColumnMapped = origin.UniqueKey == "Columns";

            // The flag ends up false only when a separate copy was modified while the Reset button
            // is disabled.
            origin.CustomColumnMapped = !isChanged;
            origin.MappedColumns.Clear();
            List<string> keyColumns = new List<string>();
            List<string> targets = new List<string>();
            DataTable dt = dtColumns;
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow row = dt.Rows[i];
                string source = (string)row[DatabaseComparisonCustomColumnMappingForm.colSource];
                string target = TargetOf(row);
                // Rows with no target column (shown as None) are not mapped: the source column stays
                // without its pair.
                if (target != null)
                {
                    // This reads the Key cell by its column name. It is the same cell that colKey
                    // indexes elsewhere.
                    IncludeNulableInfo keyIncludeInfo = (IncludeNulableInfo)row[GlossaryRes.Key];
                    IncludeNulableInfo Include = ((IncludeNulableInfo)(row[DatabaseComparisonCustomColumnMappingForm.colInclude]));
                    IncludeNulableInfo compare = (IncludeNulableInfo)row[colComp];
                    IncludeNulableInfo sync = (IncludeNulableInfo)row[colSync];
                    bool key = false;
                    bool comp = false;
                    bool sinc = false;
                    bool syncOnly = false;

                    // A disabled cell leaves its flag false. For example, an incompatible pair,
                    // whose Include cell is disabled, is stored with IncludeInComparison and
                    // Synchronize both false.
                    if (keyIncludeInfo.Enabled)
                        key = keyIncludeInfo.Included == true;
                    if (Include.Enabled)
                        comp = Include.Included == true || !Include.Included.HasValue;
                    // sinc is taken from the Comp cell and syncOnly from the Sync cell: the values
                    // of a column are read and compared where it is compared, and written by the
                    // synchronization where it is also synchronized.
                    if (Include.Enabled)
                        sinc = compare.Included == true;
                    if (Include.Enabled && sync.Enabled)
                        syncOnly = sync.Included == true;

                    ColumnComparisonObject obj = new ColumnComparisonObject(source, target);
                    obj.IncludeInComparison = comp && sinc;
                    obj.Synchronize = syncOnly;
                    origin.MappedColumns.Add(obj);
                    targets.Add(target);

                    // Key columns are gathered only for a key made of columns. A named key brings
                    // its own columns.
                    if ((customMapped || isUseCustomColumnMapped) && key)
                        keyColumns.Add(source);
                }
                else
                    origin.MappedColumns.Add(new ColumnComparisonObject(source, null));
            }
            // Target columns that no row points to are stored with a null source. Names are
            // matched ignoring case.
            foreach (string target in updated.Target.Columns)
            {
                if (!targets.Contains(target, StringComparer.OrdinalIgnoreCase))
                    origin.MappedColumns.Add(new ColumnComparisonObject(null, target));
            }

            // The key chosen by its columns keeps the columns checked; a key of the tables keeps its
            // own.
            if (customMapped || isUseCustomColumnMapped)
                origin.SetKeyColumns(keyColumns);
            else
                origin.SetUniqueKey(origin.UniqueKey, true);
        }

        /// <summary>
        /// The row's target column; null where it shows None.
        /// </summary>
        private static string TargetOf(DataRow row)
        {
            // The comparison is by reference, so it matches the None instance that
            // FillColumnGridRow and the target combo put in the cell.
            object target = row[DatabaseComparisonCustomColumnMappingForm.colTarget];
            return target == (object)GlossaryRes.None ? null : (string)target;
        }
        /// <summary>
        /// Fills the combo with the named keys of the original object and selects the current one.
        /// Any other key, including "Columns", falls back to the custom specimen.
        /// </summary>
        private void InitializeKeysCombo(DataComparisonObject origin)
        {
            cbKeys.Properties.Items.Clear();
            // The handler is detached while the items are rebuilt. Otherwise setting EditValue
            // here would run cbKeys_EditValueChanged, which applies the key and marks the form
            // modified.
            cbKeys.EditValueChanged -= cbKeys_EditValueChanged;
            foreach (string key in origin.UniqueKeys.Keys)
            {
                // "Columns" is never listed by name; CustomKeyColumnSpecimen stands in for it.
                if (key == "Columns")
                    continue;
                cbKeys.Properties.Items.Add(new KeyColumnSpecimen(key, true));
                if (key == origin.UniqueKey)
                    cbKeys.EditValue = cbKeys.Properties.Items[cbKeys.Properties.Items.Count - 1];
            }
            if (cbKeys.EditValue == null)
                cbKeys.EditValue = CustomKeyColumnSpecimen;
            cbKeys.EditValueChanged += cbKeys_EditValueChanged;
        }
        
        /// <summary>
        /// Adds a bold key mark to a column's item text when that column belongs to the current
        /// named key on its side. A key made of columns adds no mark.
        /// </summary>
        protected override string FormatItemText(string column, bool isSourceColumn)
        {
            StringBuilder sb = new StringBuilder(base.FormatItemText(column, isSourceColumn));

            DataComparisonObject origin = (DataComparisonObject)comparisonObjectTemp;

            if (origin.UniqueKey == "Columns")
                return sb.ToString();

            // The key's columns of the side: each table has the key under its name.
            TableRecords table = isSourceColumn ? origin.Source : origin.Target;
            IList<string> key;
            if (table.Keys.TryGetValue(origin.UniqueKey, out key) && key.Contains(column, StringComparer.OrdinalIgnoreCase))
            {
                // string.Compare is case-sensitive here, so only a key named exactly "PRIMARY"
                // gets the primary-key abbreviation. Every other named key gets the unique-key
                // abbreviation.
                if (string.Compare(origin.UniqueKey, "PRIMARY") == 0)
                    sb.Append(" (<b>").Append(DbStringsRes.PrimaryKeyAbbr).Append("</b>)");
                else
                    sb.Append(" (<b>").Append(DbStringsRes.UniqueKeyAbbr).Append("</b>)");
            }
            return sb.ToString();
        }

        #region image and message

        /// <summary>
        /// Chooses the image id for a column pair, checking in this order: no target, then Disallow
        /// or Change conversion flags, then any warning type. Only a pair that passes all three
        /// gets 70, the same id FillColumnsGrid gives every target item at first.
        /// </summary>
        protected override int GetCompatibilityImage(string source, string target)
        {
            if (target == null)
                return 22;

            ConversionFlags compatibilityFlags = typesTable.IsTypesCompatible(source, target);
            ColumnWarningTypes warningType = typesTable.GetWarningType(source, target, compatibilityFlags);

            if ((compatibilityFlags & (ConversionFlags.Disallow | ConversionFlags.Change)) > 0)
                return 20;

            if (warningType != ColumnWarningTypes.None)
                return 21;

            return 70;
        }

        /// <summary>
        /// Builds the status text for a pair. An unmapped column gets its own message, and a pair
        /// with no warning gets the compatible message.
        /// </summary>
        protected override string GetCompatibilityMessage(string source, string target)
        {
            if (target == null)
                return string.Format(CultureInfo.InvariantCulture, CompareSR.ComparisonColumnUnmapped, source);

            ConversionFlags compatibilityFlags = typesTable.IsTypesCompatible(source, target);
            string warningText = typesTable.GetWarningDescription(typesTable.GetWarningType(source, target, compatibilityFlags), source, target);

            if (string.IsNullOrEmpty(warningText))
                warningText = string.Format(CultureInfo.InvariantCulture, CompareSR.ComparisonColumnCompatible, source, target);
            else if ((compatibilityFlags & (ConversionFlags.Disallow | ConversionFlags.Change)) > 0)
                warningText = string.Format(CultureInfo.InvariantCulture, warningText, source, target);

            return warningText;
        }
        #endregion

        # region column grid

        #region row control actions

        /// <summary>
        /// Brings Comp and Sync of the newly focused row in line with its Include cell.
        /// </summary>
        private void viewColumns_FocusedRowChanged(object sender, EventArgs e)
        {
            UpdateRowControls(viewColumns.GetFocusedDataRow());
        }
        /// <summary>
        /// Checking or clearing a Key cell makes the key a custom set of columns, so the combo
        /// switches to the custom specimen.
        /// </summary>
        private void repositoryItemKey_EditValueChanged(object sender, EventArgs e)
        {
            customMapped = true;
            SetModified();
            CheckEdit checkEdit = (CheckEdit)sender;
            // The cell objects are fetched before CloseEditor commits the edit, so the changes
            // below apply to the same row.
            DataRow row = viewColumns.GetDataRow(viewColumns.FocusedRowHandle);
            IncludeNulableInfo include = ((IncludeNulableInfo)row[colInclude]);
            IncludeNulableInfo comp = ((IncludeNulableInfo)row[colComp]);
            IncludeNulableInfo sync = ((IncludeNulableInfo)row[colSync]);
            viewColumns.CloseEditor();
            cbKeys.EditValue = CustomKeyColumnSpecimen;

            // A checked key column must be compared. If Include is not already checked, Include
            // and Comp are checked, and Sync too when it is enabled. Clearing a key changes
            // nothing else.
            if (!checkEdit.Checked || (true == include.Included))
                return;
            if (sync.Enabled)
                sync.Included = true;
            comp.Included = true;
            include.Included = true;
            row.AcceptChanges();
            viewColumns.UpdateCheckStates(viewColumns.Columns[colInclude]);
            viewColumns.InvalidateRowCell(viewColumns.FocusedRowHandle, viewColumns.Columns[colInclude]);
            viewColumns.UpdateCheckStates(viewColumns.Columns[colComp]);
            viewColumns.InvalidateRowCell(viewColumns.FocusedRowHandle, viewColumns.Columns[colComp]);
            viewColumns.UpdateCheckStates(viewColumns.Columns[colSync]);
            viewColumns.InvalidateRowCell(viewColumns.FocusedRowHandle, viewColumns.Columns[colSync]);
        }
        /// <summary>
        /// A column that is an enabled, checked key cannot be dropped from comparison, so Comp is
        /// set back to checked. Include is then derived again from Comp and Sync.
        /// </summary>
        private void repositoryItemComp_EditValueChanged(object sender, EventArgs e)
        {
            DataRow row = viewColumns.GetDataRow(viewColumns.FocusedRowHandle);
            IncludeNulableInfo comp = ((IncludeNulableInfo)row[colComp]);
            IncludeNulableInfo key = ((IncludeNulableInfo)row[colKey]);
            // key.Included.Value requires an enabled Key cell to hold true or false, never null.
            if (key.Enabled && key.Included.Value)
                comp.Included = true;
            row.AcceptChanges();
            viewColumns.UpdateCheckStates(viewColumns.Columns[colComp]);
            viewColumns.InvalidateRowCell(viewColumns.FocusedRowHandle, viewColumns.Columns[colComp]);
            SetModified();
            UpdateRowInclude(row);

        }
        /// <summary>
        /// Same rule as for Comp: an enabled, checked key keeps Sync checked before Include is
        /// derived again.
        /// </summary>
        private void repositoryItemSync_EditValueChanged(object sender, EventArgs e)
        {
            DataRow row = viewColumns.GetDataRow(viewColumns.FocusedRowHandle);
            IncludeNulableInfo sync = ((IncludeNulableInfo)row[colSync]);
            IncludeNulableInfo key = ((IncludeNulableInfo)row[colKey]);
            if (key.Enabled && key.Included.Value)
                sync.Included = true;
            row.AcceptChanges();
            viewColumns.UpdateCheckStates(viewColumns.Columns[colSync]);
            viewColumns.InvalidateRowCell(viewColumns.FocusedRowHandle, viewColumns.Columns[colSync]);
            SetModified();
            UpdateRowInclude(row);
        }
        /// <summary>
        /// Handles the grid's check column, column 0, which FillColumnsGrid registers as the
        /// Include column.
        /// </summary>
        private void viewColumns_CheckChanged(object sender, CheckChangedEventArgs e)
        {
            DataRow dr = dtColumns.Rows[e.RowIndex];
            // Unchecking Include drops the row from the key. If it was a checked key, the combo
            // switches to the custom specimen. A grayed Key cell, for a pair whose types can't be
            // a key, is left as is.
            if ((e.CheckState == CheckState.Unchecked))
            {
                IncludeNulableInfo keyInfo = ((IncludeNulableInfo)dr[GlossaryRes.Key]);

                if (keyInfo.Included != null)
                {
                    if (true == keyInfo.Included)
                        cbKeys.EditValue = CustomKeyColumnSpecimen;
                    customMapped = true;
                    keyInfo.Included = false;
                }
            }
            dr.AcceptChanges();
            // Comp and Sync then follow the new Include value.
            UpdateRowControls(dr);
            SetModified();
        }
        #endregion

        /// <summary>
        /// Re-pairs the focused row with the target picked in its combo. The old target goes back
        /// to the front of the unmapped list and the new one is taken out. The cells are then reset
        /// from the compatibility of the new pair.
        /// </summary>
        private void repositoryItemTarget_EditValueChanged(object sender, EventArgs e)
        {
            ImageComboBoxEdit comboBox = (ImageComboBoxEdit)sender;
            DataRow row = viewColumns.GetDataRow(viewColumns.FocusedRowHandle);
            IncludeNulableInfo key = ((IncludeNulableInfo)row[colKey]);
            IncludeNulableInfo include = ((IncludeNulableInfo)row[DatabaseComparisonCustomColumnMappingForm.colInclude]);
            IncludeNulableInfo comp = ((IncludeNulableInfo)row[colComp]);
            IncludeNulableInfo sync = ((IncludeNulableInfo)row[colSync]);
            if (key.Enabled && key.Included == true)
                customMapped = true;

            string source = (string)row[DatabaseComparisonCustomColumnMappingForm.colSource];
            string target = null;

            if (row[DatabaseComparisonCustomColumnMappingForm.colTarget] != GlossaryRes.None)
                targetUnMappedColumns.Insert(0, (string)row[DatabaseComparisonCustomColumnMappingForm.colTarget]);
            if (comboBox.EditValue != GlossaryRes.None)
            {
                target = (string)comboBox.EditValue;
                targetUnMappedColumns.Remove(target);

                // A column that now has a pair no longer carries an exclusion reason in the
                // working dictionary.
                if (excludedByOptionsColumnsTemp != null && excludedByOptionsColumnsTemp.ContainsKey(source))
                    excludedByOptionsColumnsTemp.Remove(source);

                DevExpress.XtraEditors.Controls.ImageComboBoxItem comboBoxItem = repositoryItemTarget.Items.GetItem(target);
                if (comboBoxItem != null)
                    comboBoxItem.ImageIndex = ServiceManager.Images.GetImageIndex(GetCompatibilityImage(source, target), SkinColors.LightTheme);

                // When the types can't form a key, Key goes grayed and Include is disabled. The
                // compatibility check below can enable Include again. For example, a compatible
                // pair unfit as a key ends with Include, Comp and Sync checked and Key null.
                if (typesTable.AreKeysCompatible(source, target))
                    key.Included = false;
                else
                {
                    key.Included = null;
                    include.Enabled = false;
                    comp.Included = null;
                    sync.Included = null;
                }
                if (IsColumnsCompatible(source, target))
                {
                    include.Included = true;
                    include.Enabled = true;
                    comp.Included = true;
                    // The data comparison synchronizes any column it reads.
                    sync.Included = true;
                }
                else
                {
                    include.Enabled = false;
                    comp.Included = null;
                    sync.Included = null;
                }
            }
            else
            {
                // Setting the target to None removes a checked key column, so the key becomes
                // custom.
                if (key.Included != null && true == key.Included && comboBox.EditValue == GlossaryRes.None)
                    cbKeys.EditValue = CustomKeyColumnSpecimen;

                IncludeNulableInfo keyIncludeInfo = (IncludeNulableInfo)row[colKey];
                IncludeNulableInfo includeInfo = (IncludeNulableInfo)row[DatabaseComparisonCustomColumnMappingForm.colInclude];
                IncludeNulableInfo compareInfo = (IncludeNulableInfo)row[colComp];
                IncludeNulableInfo synchronizeInfo = (IncludeNulableInfo)row[colSync];

                // A row without a target is neither compared nor a key: Include is disabled and
                // unchecked, and the other cells become null.
                includeInfo.Enabled = false;
                includeInfo.Included = false;
                compareInfo.Included = null;
                synchronizeInfo.Included = null;
                keyIncludeInfo.Included = null;

                string reason;
                // The exclusion reason is restored from the working copy when it is not present.
                if (excludedByOptionsColumnsTemp != null && !excludedByOptionsColumnsTemp.ContainsKey(source)
                    && ((DataComparisonObject)comparisonObjectTemp).ExcludedByOptionsColumns != null
                    && ((DataComparisonObject)comparisonObjectTemp).ExcludedByOptionsColumns.TryGetValue(source, out reason))
                    excludedByOptionsColumnsTemp.Add(source, reason);
            }

            // PostEditor writes the combo's value into the row's target cell. After that the
            // Include check states are refreshed.
            UpdateDetails(source, target);
            viewColumns.PostEditor();
            viewColumns.UpdateCheckStates(viewColumns.Columns[DatabaseComparisonCustomColumnMappingForm.colInclude]);
        }
        /// <summary>
        /// Copies a checked or unchecked Include into Comp, and into Sync when Sync is enabled. A
        /// grayed Include leaves both as they are.
        /// </summary>
        private void UpdateRowControls(DataRow row)
        {
            IncludeNulableInfo inc = ((IncludeNulableInfo)row[DatabaseComparisonCustomColumnMappingForm.colInclude]);
            IncludeNulableInfo comp = ((IncludeNulableInfo)row[colComp]);
            IncludeNulableInfo sync = ((IncludeNulableInfo)row[colSync]);
            if (inc.Included != null)
            {
                comp.Included = inc.Included;
                if (sync.Enabled)
                    sync.Included = inc.Included;
            }
        }
        /// <summary>
        /// Derives Include from Comp and Sync. Both true gives true, both false gives false, and a
        /// mix gives null (grayed). When Sync is disabled, only Comp counts. Comp, and Sync when
        /// enabled, must hold a value, or .Value throws.
        /// </summary>
        private void UpdateRowInclude(DataRow row)
        {
            IncludeNulableInfo include = ((IncludeNulableInfo)row[DatabaseComparisonCustomColumnMappingForm.colInclude]);
            IncludeNulableInfo comp = ((IncludeNulableInfo)row[colComp]);
            IncludeNulableInfo sync = ((IncludeNulableInfo)row[colSync]);
            bool isNeedUpdate = comp.Included.Value != (!sync.Enabled ? comp.Included.Value : sync.Included.Value);
            include.Included = isNeedUpdate
                ? null
                : (comp.Included.Value ? (!sync.Enabled ? comp.Included.Value : sync.Included.Value) : (bool?)false);
            row.AcceptChanges();
            viewColumns.UpdateCheckStates(viewColumns.Columns[DatabaseComparisonCustomColumnMappingForm.colInclude]);
            viewColumns.InvalidateRowCell(viewColumns.FocusedRowHandle,
                                           viewColumns.Columns[DatabaseComparisonCustomColumnMappingForm.colInclude]);
        }

        #endregion

        #region form initials

        /// <summary>
        /// Puts the key label and combo above the grid, with the grid's row taking the remaining
        /// height. It creates the four check editors and hooks up the handlers for the check
        /// column, target, Key, Comp and Sync.
        /// </summary>
        protected override void InitializeComponent()
        {
            base.InitializeComponent();
            tlpLayout.SuspendLayout();

            this.cbKeys = new DevExpress.XtraEditors.ComboBoxEdit();
            this.lbKeys = new DevExpress.XtraEditors.LabelControl();
            this.repositoryItemInclude = new RepositoryItemCheckableEdit();
            this.repositoryItemKey = new RepositoryItemCheckableEdit();
            this.repositoryItemComp = new RepositoryItemCheckableEdit();
            this.repositoryItemSync = new RepositoryItemCheckableEdit();

            tlpLayout.Controls.Add(lbKeys, 0, 0);
            tlpLayout.Controls.Add(cbKeys, 0, 1);
            tlpLayout.Controls.Add(splitContainer, 0, 2);
            tlpLayout.Controls.Add(lbInfo, 0, 3);
            tlpLayout.RowCount = 3;
            tlpLayout.RowStyles.Clear();
            tlpLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlpLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());

            this.viewColumns.CheckChanged += new CheckChangedEventHandler(this.viewColumns_CheckChanged);
            // 
            // lbKeys
            // 
            this.lbKeys.Margin = new System.Windows.Forms.Padding(8, 0, 8, 4);
            this.lbKeys.Location = new System.Drawing.Point(0, 0);
            this.lbKeys.Text = "Comparison keys: ";
            // 
            // cbKeys
            // 
            this.cbKeys.Margin = new System.Windows.Forms.Padding(8, 0, 8, 8);
            this.cbKeys.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbKeys.Name = "cbKeys";
            this.cbKeys.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.cbKeys.Size = new System.Drawing.Size(496, 20);
            // 
            // repositoryItemTarget
            // 
            this.repositoryItemTarget.EditValueChanged += new System.EventHandler(this.repositoryItemTarget_EditValueChanged);
            // 
            // repositoryItemKey
            // 
            this.repositoryItemKey.Name = "repositoryItemKey";
            this.repositoryItemKey.EditValueChanged += new System.EventHandler(this.repositoryItemKey_EditValueChanged);
            // 
            // repositoryItemComp
            // 
            this.repositoryItemComp.Name = "repositoryItemComp";
            this.repositoryItemComp.EditValueChanged += new System.EventHandler(this.repositoryItemComp_EditValueChanged);
            // 
            // repositoryItemSync
            // 
            this.repositoryItemSync.Name = "repositoryItemSync";
            this.repositoryItemSync.EditValueChanged += new System.EventHandler(this.repositoryItemSync_EditValueChanged);
            // 
            // repositoryItemInclude
            // 
            this.repositoryItemInclude.Name = "repositoryItemInclude";
            this.repositoryItemInclude.AllowGrayed = true;
            this.repositoryItemInclude.ValueGrayed = null;

            this.tlpLayout.ResumeLayout(false);
            this.tlpLayout.PerformLayout();
        }

        /// <summary>
        /// Sets the localized label text before the base strings are applied.
        /// </summary>
        protected override void InitializeStrings()
        {
            this.lbKeys.Text = CompareRes.DataComparisonCustomColumnMappingForm_lbKeys_Text;
            base.InitializeStrings();
        }


        /// <summary>
        /// An empty exclusion dictionary is stored as null on the original object. Otherwise the
        /// working dictionary itself is assigned.
        /// </summary>
        protected override void btOk_Click(object sender, EventArgs e)
        {
            DataComparisonObject origin = (DataComparisonObject)comparisonObjectOriginal;
            if ((excludedByOptionsColumnsTemp != null) && (excludedByOptionsColumnsTemp.Count == 0))
                origin.ExcludedByOptionsColumns = null;
            else origin.ExcludedByOptionsColumns = excludedByOptionsColumnsTemp;

            base.btOk_Click(sender, e);
        }

        /// <summary>
        /// Rebuilds the grid from the working copy. Rows for paired columns come first, then a None
        /// row for each source column left unpaired. The key combo is refilled afterwards, and the
        /// focused row handle is restored (0 when none was focused).
        /// </summary>
        protected override void FillColumnsGrid()
        {
            if (comparisonObjectTemp == null)
                return;

            int currentRowHandle = 0;
            DataComparisonObject temp = (DataComparisonObject)comparisonObjectTemp;
            if (viewColumns.IsDataRow(viewColumns.FocusedRowHandle))
                currentRowHandle = viewColumns.FocusedRowHandle;

            // The None item is added first. Every target column follows with image 70 until a row
            // pairs it.
            repositoryItemTarget.Items.Clear();
            repositoryItemTarget.Items.Add(CreateNoneItem());

            // Both unmapped lists start with every column. FillColumnGridRow removes the ones a
            // row pairs.
            sourceUnMappedColumns = new List<string>(temp.Source.Columns.Count);
            targetUnMappedColumns = new List<string>(temp.Target.Columns.Count);

            // The exclusions are copied, so edits touch the working copy only when OK assigns them
            // back.
            if ((temp as DataComparisonObject).ExcludedByOptionsColumns != null)
                excludedByOptionsColumnsTemp = new Dictionary<string, string>((temp as DataComparisonObject).ExcludedByOptionsColumns);

            repositoryItemSource.Items.Clear();
            foreach (string column in temp.Source.Columns)
            {
                sourceUnMappedColumns.Add(column);
                DevExpress.XtraEditors.Controls.ImageComboBoxItem item =
                    CreateColumnItem(column, null, true);
                repositoryItemSource.Items.Add(item);
            }

            foreach (string column in temp.Target.Columns)
            {
                targetUnMappedColumns.Add(column);
                DevExpress.XtraEditors.Controls.ImageComboBoxItem item =
                    CreateColumnItem(null, column, false);
                item.ImageIndex = ServiceManager.Images.GetImageIndex(70, SkinColors.LightTheme);
                repositoryItemTarget.Items.Add(item);
            }

            viewColumns.BeginUpdate();
            try
            {
                dtColumns.Clear();
                // Only the pairs a row shows: the target's columns without a pair are listed in
                // the target drop-down.
                for (int i = 0; i < temp.MappedColumns.Count; i++)
                {
                    ColumnComparisonObject co = temp.MappedColumns[i];
                    if (co.SourceName != null && co.TargetName != null)
                        FillColumnGridRow(co, temp.KeyColumns.Contains(co.SourceName, StringComparer.OrdinalIgnoreCase), true, co.IncludeInComparison, co.Synchronize);
                }

                foreach (string column in sourceUnMappedColumns.ToList())
                {
                    ColumnComparisonObject co = new ColumnComparisonObject(column, null);
                    FillColumnGridRow(co, false, false, co.IncludeInComparison, co.Synchronize);
                }

                dtColumns.AcceptChanges();
                viewColumns.ClearSelection();
                viewColumns.FocusedRowHandle = currentRowHandle;
                viewColumns.SelectRow(currentRowHandle);
            }
            finally
            {
                viewColumns.EndUpdate();
                // Registering column 0 after EndUpdate makes the Include column raise
                // CheckChanged.
                viewColumns.AddCheckColumn(viewColumns.Columns[0]);
            }


            InitializeKeysCombo(temp);

            base.FillColumnsGrid();
        }

        /// <summary>
        /// The three columns go after the base columns, which puts them at colKey, colComp and
        /// colSync.
        /// </summary>
        protected override void InitializeDataTable()
        {
            base.InitializeDataTable();
            this.dtColumns.Columns.Add(GlossaryRes.Key, typeof(IncludeNulableInfo));
            this.dtColumns.Columns.Add(CompareSR.ComparisonCompColumnName, typeof(IncludeNulableInfo));
            this.dtColumns.Columns.Add(CompareSR.ComparisonSyncColumnName, typeof(IncludeNulableInfo));
        }

        /// <summary>
        /// Shows the Include column with the tri-state editor. Key, Comp and Sync get fixed,
        /// DPI-scaled widths, no sorting or filtering, and display positions 3 to 5.
        /// </summary>
        protected override void InitializeColumnGrid()
        {
            base.InitializeColumnGrid();

            int buttonSize = WinUtils.Scale(45);
            // colKey
            this.viewColumns.Columns[colKey].Width = buttonSize;

            // colComp
            this.viewColumns.Columns[colComp].Width = WinUtils.Scale(60);

            // colSync
            this.viewColumns.Columns[colSync].Width = WinUtils.Scale(60);

            // colInclude
            this.viewColumns.Columns[DatabaseComparisonCustomColumnMappingForm.colInclude].Visible = true;
            this.viewColumns.Columns[DatabaseComparisonCustomColumnMappingForm.colInclude].Width = WinUtils.Scale(20);
            this.viewColumns.Columns[DatabaseComparisonCustomColumnMappingForm.colInclude].ColumnEdit = this.repositoryItemInclude;

            // colKey
            this.viewColumns.Columns[colKey].OptionsColumn.AllowSize = false;
            this.viewColumns.Columns[colKey].OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.viewColumns.Columns[colKey].OptionsColumn.FixedWidth = true;
            this.viewColumns.Columns[colKey].OptionsFilter.AllowFilter = false;
            this.viewColumns.Columns[colKey].ColumnEdit = this.repositoryItemKey;
            this.viewColumns.Columns[colKey].ToolTip = CompareSR.ComparisonKeyColumnToolTip;
            this.viewColumns.Columns[colKey].VisibleIndex = 3;

            // colComp
            this.viewColumns.Columns[colComp].OptionsColumn.AllowSize = false;
            this.viewColumns.Columns[colComp].OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.viewColumns.Columns[colComp].OptionsColumn.FixedWidth = true;
            this.viewColumns.Columns[colComp].OptionsFilter.AllowFilter = false;
            this.viewColumns.Columns[colComp].ColumnEdit = this.repositoryItemComp;
            this.viewColumns.Columns[colComp].ToolTip = CompareSR.ComparisonCompColumnToolTip;
            this.viewColumns.Columns[colComp].VisibleIndex = 4;

            // colSync
            this.viewColumns.Columns[colSync].OptionsColumn.AllowSize = false;
            this.viewColumns.Columns[colSync].OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.viewColumns.Columns[colSync].OptionsColumn.FixedWidth = true;
            this.viewColumns.Columns[colSync].OptionsFilter.AllowFilter = false;
            this.viewColumns.Columns[colSync].ColumnEdit = this.repositoryItemSync;
            this.viewColumns.Columns[colSync].ToolTip = CompareSR.ComparisonSyncColumnToolTip;
            this.viewColumns.Columns[colSync].VisibleIndex = 5;
        }

        #endregion

        #region UI update
        /// <summary>
        /// Adds one grid row for a pair. With no target, it adds a row showing None with Include
        /// disabled and the other cells null. Only rows passed with isMapped take their columns out
        /// of the unmapped lists.
        /// </summary>
        private void FillColumnGridRow(ColumnComparisonObject item, bool isKey, bool isMapped, bool isCompare, bool isSync)
        {
            string source = item.SourceName;
            string target = item.TargetName;
            // The source column's position in the working copy's source list. It is -1 for a name
            // not in that list.
            int savedIndex = ((DataComparisonObject)comparisonObjectTemp).Source.Columns.IndexOf(source);
            bool? key = null;
            bool? includeInComparisonLocal = null;

            if (target != null)
            {
                // Key stays null (grayed) when the two column types can't form a key.
                if (typesTable.AreKeysCompatible(source, target))
                    key = isKey;

                // Include takes the stored flag only when isCompare and isSync agree; otherwise it
                // is grayed. For example, compare true and sync false gives Include null, Comp
                // checked and Sync unchecked.
                if (!(isCompare ^ isSync))
                    includeInComparisonLocal = item.IncludeInComparison;

                IncludeNulableInfo include = new IncludeNulableInfo(includeInComparisonLocal)
                {
                    Enabled = IsColumnsCompatible(source, target)
                };

                // An explicit false Include forces Comp and Sync unchecked too.
                if (((includeInComparisonLocal != null) && (false == includeInComparisonLocal.Value)))
                {
                    isCompare = false;
                    isSync = false;
                }

                // For an incompatible pair, Include is disabled and Comp and Sync are stored as
                // null.
                dtColumns.Rows.Add(include, source, target, savedIndex, new IncludeNulableInfo(key), new IncludeNulableInfo(!include.Enabled ? (bool?)null : (bool?)isCompare), new IncludeNulableInfo(!include.Enabled ? (bool?)null : (bool?)isSync));
                DevExpress.XtraEditors.Controls.ImageComboBoxItem comboBoxItem = repositoryItemTarget.Items.GetItem(target);
                if (comboBoxItem != null)
                    comboBoxItem.ImageIndex = ServiceManager.Images.GetImageIndex(GetCompatibilityImage(source, target), SkinColors.LightTheme);
            }
            else
            {
                IncludeNulableInfo include = new IncludeNulableInfo((bool?)false);
                include.Enabled = false;
                dtColumns.Rows.Add(include, source, GlossaryRes.None, savedIndex, new IncludeNulableInfo((bool?)null), new IncludeNulableInfo((bool?)null), new IncludeNulableInfo((bool?)null));
            }

            if (!isMapped)
                return;

            // Only the first occurrence of each name is removed from its unmapped list.
            int index = sourceUnMappedColumns.IndexOf(item.SourceName);
            if (index >= 0) sourceUnMappedColumns.RemoveAt(index);
            index = targetUnMappedColumns.IndexOf(item.TargetName);
            if (index >= 0) targetUnMappedColumns.RemoveAt(index);
        }


        /// <summary>
        /// Applies the key picked in the combo to the working copy and marks the form modified. A
        /// key made of columns leaves the grid's checks as they are.
        /// </summary>
        private void cbKeys_EditValueChanged(object sender, EventArgs e)
        {
            DataComparisonObject origin = (DataComparisonObject)comparisonObjectTemp;
            origin.SetUniqueKey(SelectedKey, true);
            // Reset is offered once the working copy is custom mapped.
            if (origin.CustomColumnMapped)
                btReset.Enabled = true;

            SetModified();
            if (SelectedKey == "Columns")
                return;

            viewColumns.BeginUpdate();
            try
            {
                // A named key replaces the checked set: every Key cell that isn't grayed is
                // cleared first.
                foreach (DataRow row in dtColumns.Rows)
                {
                    IncludeNulableInfo keyInfo = (IncludeNulableInfo)row[GlossaryRes.Key];
                    if (keyInfo.Included != null)
                        keyInfo.Included = false;
                }
                // Pairs each key column with its target-side name from GetSideNames. The row with
                // that source is re-pointed to that target, and all four of its cells are checked.
                // The source cell is compared with == as object, that is by reference, and only
                // the first matching row is changed.
                foreach (KeyValuePair<string, string> kvp in origin.KeyColumns.Select(k => new KeyValuePair<string, string>(k, origin.GetSideNames(new[] { k }, false)[0])))
                {
                    foreach (DataRow dr in dtColumns.Rows)
                        if (dr[DatabaseComparisonCustomColumnMappingForm.colSource] == kvp.Key)
                        {
                            dr[DatabaseComparisonCustomColumnMappingForm.colTarget] = kvp.Value;
                            targetUnMappedColumns.Remove(kvp.Value);
                            IncludeNulableInfo Include = ((IncludeNulableInfo)dr[DatabaseComparisonCustomColumnMappingForm.colInclude]);
                            Include.Enabled = true;
                            IncludeNulableInfo Key = ((IncludeNulableInfo)dr[GlossaryRes.Key]);
                            ((IncludeNulableInfo)dr[colComp]).Included = ((IncludeNulableInfo)dr[colSync]).Included = true;
                            Key.Included = Include.Included = true;
                            break;
                        }
                }
            }
            finally
            {
                viewColumns.EndUpdate();
            }
        }
        #endregion
    }
}
