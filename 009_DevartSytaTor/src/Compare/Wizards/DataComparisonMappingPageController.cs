/*
 * Drives the mapping page of the data comparison wizard. It forwards map and remap requests to the
 * comparison, wires the page's WHERE filter, custom query and comparison key events to dialogs and
 * key edits, and enables toolbar buttons from the comparison's state. Edits that alter the mapping
 * add the Map flag to CompareOperations, which is stored on the wizard controller and so is shared
 * with the rest of the wizard. On SaveState a running comparison is cancelled and the current
 * object mapping is compared, in any order, with the mapping in the controller's settings storage;
 * if they differ, the controller's IsMappingChanged is also set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using Devart.SytaTor;
using Devart.SytaTor.Compare;
using Devart.Shell;
using Devart.Shell.Common;
using Devart.Shell.Common.Utils;
using Devart.SytaTor.DbObjects;
using Devart.SytaTor.Wizards;

namespace Devart.SytaTor.Compare.Wizards
{
    public class DataComparisonMappingPageController : DatabaseComparisonMappingPageController<DataComparison, DataComparisonObject>
    {
        public DataComparisonMappingPageController(IIocContainer container) : base(container) { }

        protected override bool NeedGenerateObjectsFullName
        {
            get { return this.Comparison.NeedGenerateObjectsFullName; }
        }

        #region IController implementation

        /// <summary>
        /// Backed by the wizard controller rather than by a field, so any flag set here is what
        /// every reader of the controller's CompareOperations sees.
        /// </summary>
        protected override CompareOperationType CompareOperations
        {
            get { return ((DataComparisonWizard)this.ComparisonWizard).Controller.CompareOperations; }
            set { ((DataComparisonWizard)this.ComparisonWizard).Controller.CompareOperations = value; }
        }

        public override void Initialize(SytaTorWizard wizard, DatabaseComparisonMappingPage page, DataComparison comparison, IMessageService messageService)
        {
            // Requires page to be a DataComparisonMappingPage: for any other page the as-casts
            // yield null and the subscriptions throw.
            base.Initialize(wizard, page, comparison, messageService);
            (page as DataComparisonMappingPage).WhereFilterClick += new EventHandler(OnFilter_Click);
            (page as DataComparisonMappingPage).CustomQueryClick += new EventHandler(OnCustomQuery_Click);
            (page as DataComparisonMappingPage).ComparisonKeyChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(OnComparisonKeyChanging);
            (page as DataComparisonMappingPage).ComparisonKeyChanged += new EventHandler(OnComparisonKeyChanged);
            (this.Page as DataComparisonMappingPage).ClearWhereFilterClick += this.OnClearWhereFilterClick;
        }
        #endregion

        #region IStoragePageController members
        public override void SaveState()
        {
            // Cancels a comparison still in progress before its mapping is read below.
            if (Comparison.IsRunning)
                Comparison.Cancel();

            DataComparisonWizardController controller = ((DataComparisonWizard)this.ComparisonWizard).Controller;
            // True when the page's mapping differs from the one held in the settings storage;
            // IsMappingEqual decides what counts as a difference.
            bool mapping = !IsMappingEqual(
                Comparison.Mapper.ComparisonObjects,
                controller.ComparisonSettingsStorage.ObjectMapper.ComparisonObjects
            );
            if (mapping)
            {
                // OR keeps any operations already requested and adds Map.
                this.CompareOperations |= CompareOperationType.Map;
                controller.IsMappingChanged = true;
            }
        }
        #endregion IStoragePageController members

        #region IDatabaseComparisonMappingPageController implementation
        protected override void Remap(ResetMapType remapType)
        {
            this.Comparison.Remap(remapType);
        }

        protected override void Map(ResetMapType remapType)
        {
            this.Comparison.Map(remapType);
        }

        /// <summary>
        /// The page is made when it is first shown, so its first load comes with reload set: the mapping the wizard was
        /// handed with its comparison (Edit Comparison), its filters, column and object pairs and custom queries, is shown
        /// as it was made while both sides are those it was handed with.
        /// </summary>
        public override void Load(bool reload)
        {
            DataComparisonSettingsStorage handed = ((DataComparisonWizard)this.ComparisonWizard).Controller.ComparisonSettingsStorage;
            // Reload is passed on only when either provider differs from the one in the handed
            // storage. Example: Edit Comparison with the same source and target gives reload &&
            // false = false, so the saved mapping is kept.
            base.Load(reload && (handed.SourceProvider != this.Comparison.SourceProvider || handed.TargetProvider != this.Comparison.TargetProvider));
        }

        protected override void LoadSavedMapping()
        {
            base.LoadSavedMapping();
            // Restores the row the wizard asked to select, then clears it so a later load does not
            // select it again.
            this.Page.SelectedComparisonObject = (this.ComparisonWizard as DataComparisonWizard).SelectedObject;
            (this.ComparisonWizard as DataComparisonWizard).SelectedObject = null;
        }

        protected override bool EditColumnMapping(IComparisonObject compareObject)
        {
            bool result = base.EditColumnMapping(compareObject);
            // Only a confirmed edit marks the mapping changed; a false result leaves
            // IsMappingChanged as it was and never resets it.
            if (result)
                ((DataComparisonWizard)this.ComparisonWizard).Controller.IsMappingChanged = result;
            return result;
        }

        #endregion IDatabaseComparisonMappingPageController implementation

        protected override CompareOperationType UpdateCompareOperations(IStorageComparison dataComparison, IOptionGroup etalonOptions, IOptionGroup wizardOptions)
        {
            var controller = (this.ComparisonWizard as DataComparisonWizard).Controller;
            // Delegates to the wizard controller with this page's comparison and its current
            // options; the etalon options are passed through unchanged.
            return controller.UpdateCompareOperations(this.Comparison, etalonOptions, Comparison.Options);
        }

        protected override IComparisonObject FindMappedObject(IDbTable findObject, bool isSource)
        {
            // Custom queries are never matched: a custom-query argument returns null, and
            // custom-query sides of mapped objects are skipped in the loop.
            if (findObject.ObjectType == "CustomQuery")
                return null;

            foreach (DataComparisonObject obj in Comparison.Mapper.ComparisonObjects)
            {
                // Unmapped entries are skipped, so only paired objects can be returned.
                if (obj.Unmapped)
                    continue;

                IDbObject obj1 = isSource ? obj.Source : obj.Target;
                if (obj1.ObjectType == "CustomQuery")
                    continue;

                // Both operands are interface-typed, so this is a reference comparison: the very
                // same object instance must be found, and an equal name is not enough.
                if (obj1 == findObject)
                    return obj;
            }
            return null;
        }

        protected override DatabaseComparisonCustomColumnMappingForm CreateCustomColumnMappingForm(DataComparison comparison, IComparisonObject compareObject, IIocContainer container)
        {
            DataComparisonCustomColumnMappingForm customColumnMappingForm = this.CreateForm<DataComparisonCustomColumnMappingForm>();
            customColumnMappingForm.Initialize(comparison, compareObject as DataComparisonObject);
            return customColumnMappingForm;
        }

        protected override void ShowObjectMappingForm(ShowObjectMappingFormMode mode)
        {
            // A selected row is preselected unless the dialog opens in ShowWizardChoice mode and
            // either side of the row is a custom query. Example: a row with a CustomQuery source
            // is not preselected from the custom query button, but it is in any other mode except
            // Add.
            bool selectedObject = this.Page.SelectedComparisonObject != null && (mode != ShowObjectMappingFormMode.ShowWizardChoice || this.Page.SelectedComparisonObject.Source.ObjectType != "CustomQuery" && this.Page.SelectedComparisonObject.Target.ObjectType != "CustomQuery");
            // Add mode always opens with nothing preselected.
            IComparisonObject preselectComparisonObject = mode == ShowObjectMappingFormMode.Add ? null : (selectedObject ? this.Page.SelectedComparisonObject : null);
            // Captured before the dialog so it can tell afterwards whether the list went from
            // empty to non-empty.
            bool showMappingText = Comparison.Mapper.ComparisonObjects == null || Comparison.Mapper.ComparisonObjects.Count == 0;

            Devart.Shell.Common.Tracer.WriteInfoLine("MappingPage: Edit Custom queries & objects mapping.");

            using (CustomQueriesMappingForm form = CreateCustomQueriesMappingForm())
            {
                // The dialog works on this.Comparison itself; nothing is read back from the form
                // after it closes.
                form.Initialize(this.Comparison, this.CustomMappingHandler, this.Page.SourceToTarget, preselectComparisonObject, mode, null);
                form.ShowDialog(this.Page);
            }

            UpdateToolbar();
            // Hides the placeholder text only when the list changed from empty to filled; a list
            // that was already filled is left as it is.
            if (showMappingText && this.Comparison.Mapper.ComparisonObjects != null && this.Comparison.Mapper.ComparisonObjects.Count > 0)
                this.Page.HideLoadingText();
        }

        protected override void UpdateToolbar()
        {
            // The WHERE filter needs a selected row, and the custom query button needs no running
            // comparison. Both are disabled when either side is a file storage.
            Page.EnableToolBarButton("biWhereFilter", Page.GridView.SelectedRowsCount > 0
                                                       && Comparison.SourceProvider.Type != StorageTypes.FileStorage
                                                       && Comparison.TargetProvider.Type != StorageTypes.FileStorage);
            Page.EnableToolBarButton("biCustomQuery", !Comparison.IsRunning
                                                       && Comparison.SourceProvider.Type != StorageTypes.FileStorage
                                                       && Comparison.TargetProvider.Type != StorageTypes.FileStorage);
            base.UpdateToolbar();
        }

        protected override bool IsComparisonObjectValid(IComparisonObject comparisonObject)
        {
            DataComparisonObjectValidity validity = ((DataComparisonObject)comparisonObject).Validity;
            // Valid means none of these three blocking flags is set; other validity flags do not
            // make the object invalid.
            return (validity & (DataComparisonObjectValidity.TableAbsent | DataComparisonObjectValidity.TableOrViewAbsent | DataComparisonObjectValidity.NoKeyColumnsSelected)) == 0;
        }

        void OnFilter_Click(object sender, EventArgs e)
        {
            EditSqlFilter();
        }
        void OnCustomQuery_Click(object sender, EventArgs e)
        {
            this.ShowObjectMappingForm(ShowObjectMappingFormMode.ShowWizardChoice);
        }

        void OnClearWhereFilterClick(object sender, EventArgs e)
        {
            // Adds the Map flag only if it is not yet present, and leaves the other flags
            // untouched.
            if ((this.CompareOperations & CompareOperationType.Map) != CompareOperationType.Map)
            {
                this.CompareOperations |= CompareOperationType.Map;
            }
        }

        private void EditSqlFilter()
        {
            // Assumes the selected row is a DataComparisonObject; the filter button is enabled
            // only while rows are selected.
            DataComparisonObject selectedObject = this.Page.SelectedComparisonObject as DataComparisonObject;
            // Filters are captured before the dialog, which is given selectedObject itself, so
            // comparing them afterwards shows whether it changed them.
            string prevSourceFilter = selectedObject.SourceSqlFilter;
            string prevTargetFilter = selectedObject.TargetSqlFilter;
            using (FilterForm form = CreateForm<FilterForm>())
            {
                ILanguageService languageService = ServiceManager.GetService<ILanguageService>();
                form.Initialize(Comparison, selectedObject, languageService);
                if (form.ShowDialog() == DialogResult.OK)
                {
                    // Comparison is ordinal, so a change of case or whitespace in either filter
                    // counts as an edit and requests Map. A result other than OK never requests
                    // it.
                    if ((!String.Equals(selectedObject.SourceSqlFilter, prevSourceFilter, StringComparison.Ordinal) ||
                        !String.Equals(selectedObject.TargetSqlFilter, prevTargetFilter, StringComparison.Ordinal)) &&
                        (CompareOperations & CompareOperationType.Map) != CompareOperationType.Map)
                    {
                        CompareOperations |= CompareOperationType.Map;
                    }
                }
                // Focus is returned to the grid whatever the dialog result.
                this.Page.UpdateTableFocus();
            }
        }

        private CustomQueriesMappingForm CreateCustomQueriesMappingForm()
        {
            CustomQueriesMappingForm form = this.CreateForm<CustomQueriesMappingForm>();
            return form;
        }

        private static bool IsMappingEqual(IList<IComparisonObject> mapping, IList<IComparisonObject> origMapping)
        {
            // XOR: exactly one null list means unequal, and two null lists fall through to true.
            if (mapping == null ^ origMapping == null)
                return false;

            if (mapping != null && origMapping != null)
            {
                if (mapping.Count != origMapping.Count)
                    return false;

                // Both lists are sorted by ResultObjectName into new lists, so order does not
                // matter and the callers' lists are not reordered. Example: [B, A] against [A, B]
                // becomes [A, B] on both sides and is then compared pair by pair.
                mapping = mapping.OrderBy(f => f.ResultObjectName).ToList();
                origMapping = origMapping.OrderBy(f => f.ResultObjectName).ToList();
                for (int i = 0; i < mapping.Count; i++)
                {
                    if (!IsComparisonObjectEqual(mapping[i], origMapping[i]))
                        return false;
                }
            }
            return true;
        }

        private static bool IsComparisonObjectEqual(IComparisonObject firstObj, IComparisonObject secondObj)
        {
            // Both arguments must be DataComparisonObject; any other IComparisonObject makes the
            // cast throw.
            DataComparisonObject tableObject = (DataComparisonObject)firstObj;
            DataComparisonObject origTableObject = (DataComparisonObject)secondObj;

            // The objects differ on any mismatch in presence, type or name of either side, in the
            // mapping and inclusion flags, or in the unique key. A null unique key on either
            // object always counts as a difference, even when both are null.
            if ((tableObject.Source == null ^ origTableObject.Source == null) ||
                (tableObject.Target == null ^ origTableObject.Target == null) ||
                (tableObject.Source != null && origTableObject.Source != null && tableObject.Source.ObjectType != origTableObject.Source.ObjectType) ||
                (tableObject.Target != null && origTableObject.Target != null && tableObject.Target.ObjectType != origTableObject.Target.ObjectType) ||
                (tableObject.Source != null && origTableObject.Source != null && tableObject.Source.Name != origTableObject.Source.Name) ||
                (tableObject.Target != null && origTableObject.Target != null && tableObject.Target.Name != origTableObject.Target.Name) ||
                (tableObject.CustomMapped != origTableObject.CustomMapped) ||
                (tableObject.IncludeInComparison != origTableObject.IncludeInComparison) ||
                (tableObject.CanIncludeInComparison != origTableObject.CanIncludeInComparison) ||
                (tableObject.Unmapped != origTableObject.Unmapped) ||
                (tableObject.UniqueKey == null || origTableObject.UniqueKey == null || tableObject.UniqueKey != origTableObject.UniqueKey))
            {
                return false;
            }

            // Columns to compare must agree in count and, position by position, in source and
            // target names; key columns are compared by count only.
            if (tableObject.GetColumnsToCompare(false).Count != origTableObject.GetColumnsToCompare(false).Count ||
                tableObject.KeyColumns.Count != origTableObject.KeyColumns.Count)
            {
                return false;
            }
            for (int k = 0; k < tableObject.GetColumnsToCompare(false).Count; k++)
            {
                if (tableObject.GetColumnsToCompare(false)[k].SourceName != origTableObject.GetColumnsToCompare(false)[k].SourceName ||
                    tableObject.GetColumnsToCompare(false)[k].TargetName != origTableObject.GetColumnsToCompare(false)[k].TargetName)
                {
                    return false;
                }
            }

            return true;
        }

        void OnComparisonKeyChanging(object sender, DevExpress.XtraEditors.Controls.ChangingEventArgs e)
        {
            var edit = (DevExpress.XtraEditors.ComboBoxEdit)sender;
            (this.ComparisonWizard as DataComparisonWizard).Controller.CompareOperations = CompareOperationType.Map;

            DataComparisonObject row = ((DataComparisonObject)edit.EditValue);
            string oldKeyName = string.Empty;
            // Switching to Columns first sets that key on the row and keeps the old key for
            // rollback. If the row is already on Columns, oldKeyName stays empty.
            if (Equals(e.NewValue, "Columns") && row.UniqueKey != "Columns")
            {
                oldKeyName = row.UniqueKey;
                row.SetUniqueKey("Columns", false);
            }

            if (Equals(e.NewValue, "Columns"))
            {
                // Cancelling the column editor vetoes the change and restores the previous key;
                // when the row was already on Columns, nothing is restored.
                if (!EditColumnMapping(row))
                {
                    e.Cancel = true;
                    if (oldKeyName.Length > 0)
                        row.SetUniqueKey(oldKeyName, false);
                }
            }
            else
            {
                // Any named key marks the row as custom-mapped and forces its key columns into the
                // comparison, matched by source column name. Example: choosing a key over ID
                // includes the mapped column whose SourceName is ID, even if it was excluded
                // before.
                row.CustomColumnMapped = true;
                row.SetUniqueKey((string)e.NewValue, true);
                foreach (ColumnComparisonObject column in row.MappedColumns)
                {
                    if (row.KeyColumns.Contains(column.SourceName))
                        column.IncludeInComparison = true;
                }
            }
        }

        void OnComparisonKeyChanged(object sender, EventArgs e)
        {
            // Runs after the Changing handler has applied or cancelled the key, so validity is
            // recalculated from the final key.
            this.UpdateValidity();
        }
    }
}
