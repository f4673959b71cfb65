/*
 * Drives a dialog that maps a source item to a target item for a data comparison, where each side
 * is either an existing table-like object picked from a list or a custom SQL query typed into an
 * editor. Initialize wires the form's buttons, radio buttons and editors to handlers, and
 * UpdateButtons recomputes visibility, enablement and captions after each change. Validation
 * checks query scripts through CompareUtils and, before a mapping is applied, describes each query
 * with the resolved DbCustomQueryDescriber. Apply either passes the chosen pair to the customMap
 * callback or, when nothing differs from the original mapping, only copies edited query text back.
 * The Validate button validates on a worker thread under a cancellation source that Cancel can
 * trigger.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Data.Common;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using System.Linq;
using DevExpress.XtraGrid.Columns;
using Devart.SytaTor.Compare.Wizards;
using Devart.SytaTor.DbObjects;
using Devart.SytaTor.UI;
using Devart.Shell;
using Devart.SytaTor.Interfaces;
using Devart.Shell.Controls;
using Devart.SytaTor.Compare.CustomQuery;
using DbColumn = Devart.SytaTor.DbObjects.DbColumn;

namespace Devart.SytaTor.Compare
{
    public class CustomQueryMappingController
    {

        #region Fields

        protected const string SourceQuery = "SourceQuery";
        protected const string TargetQuery = "TargetQuery";
        private ComparisonProviderSpecifics compareProviderSpecifics;
        /// <summary>
        /// When false, UpdateButtons swaps the source and target captions.
        /// </summary>
        private bool sourceToTarget;
        protected CustomQueryMappingControl customQueryMappingControl;
        protected CustomQueriesMappingForm customQueriesMappingForm;
        protected IStorageComparison comparison;
        protected CustomMappingHandler customMap;
        protected IComparisonObject originalComparisonObject;
        /// <summary>
        /// Changed from CreateNewMap or ShowTableMappedObjects to ManuallyMap after a Map click, so
        /// later applies count as new mappings.
        /// </summary>
        protected ShowObjectMappingFormMode editMode;

        protected Devart.Shell.IIocContainer conainer;
        protected DbCustomQueryDescriber queryDescriber;

        /// <summary>
        /// Holds the cancellation source of a running async validation, or null when none runs, so
        /// the Cancel handler can stop it.
        /// </summary>
        private CancellationTokenSource _validationCts;
        /// <summary>
        /// When set, OK and Map are enabled only if the selected source schema maps to the selected
        /// target schema.
        /// </summary>
        private ISchemaMappingData schemaMappingData;

        #endregion


        #region Ctor


        /// <summary>
        /// Stores the dialog parts and the callback that performs the mapping, and resolves the
        /// query describer from the container. Initialize must be called before the dialog is used.
        /// </summary>
        public CustomQueryMappingController(Devart.Shell.IIocContainer container, CustomQueriesMappingForm customQueriesMappingForm,
                                            IStorageComparison comparison, CustomQueryMappingControl customQueryMappingControl,
                                            IComparisonObject originalComparisonObject, CustomMappingHandler customMap, ShowObjectMappingFormMode editMode)
        {
            this.queryDescriber = container.Resolve<DbCustomQueryDescriber>();
            this.editMode = editMode;
            this.customQueriesMappingForm = customQueriesMappingForm;
            this.customQueryMappingControl = customQueryMappingControl;
            this.originalComparisonObject = originalComparisonObject;
            this.comparison = comparison;
            this.customMap = customMap;
        }

        #endregion


        #region Events handlers


        /// <summary>
        /// Subscribes every handler, so calling it twice would run each handler twice per event.
        /// </summary>
        public void Initialize(ComparisonProviderSpecifics providerSpecifics, bool sourceToTarget)
        {
            this.compareProviderSpecifics = providerSpecifics;
            this.sourceToTarget = sourceToTarget;

            customQueriesMappingForm.btOk.Click += OnbtOkClick;
            customQueriesMappingForm.btMap.Click += OnbtMapClick;
            customQueriesMappingForm.btCancel.Click += OnbtCancelClick;
            customQueryMappingControl.SourceDataObjectsView.SelectionChanged += OnDataObjectViewSelectionChanged;
            customQueryMappingControl.TargetDataObjectsView.SelectionChanged += OnDataObjectViewSelectionChanged;
            customQueriesMappingForm.btValidate.Click += OnValidateClick;

            customQueryMappingControl.chkUseSameQuery.CheckedChanged += OnAnyInput;
            customQueryMappingControl.SourceQueryEdit.QueryChanged += OnAnyInput;
            customQueryMappingControl.SourceQueryEdit.Validate += OnValidateClick;
            customQueryMappingControl.TargetQueryEdit.QueryChanged += OnAnyInput;
            customQueryMappingControl.TargetQueryEdit.Validate += OnValidateClick;

            customQueryMappingControl.rbSourceDataObject.CheckedChanged += OnCheckedChanged;
            customQueryMappingControl.rbSourceQuery.CheckedChanged += OnCheckedChanged;
            customQueryMappingControl.rbTargetDataObject.CheckedChanged += OnCheckedChanged;
            customQueryMappingControl.rbTargetQuery.CheckedChanged += OnCheckedChanged;

            // These names are how the BarManager validate handler tells the source editor from the
            // target editor.
            customQueryMappingControl.SourceQueryEdit.Name = SourceQuery;
            customQueryMappingControl.TargetQueryEdit.Name = TargetQuery;

            // A side starts in query mode for a new map, or when the shown mapping already has a
            // custom query on that side.
            customQueryMappingControl.IsSourceQuery = (editMode == ShowObjectMappingFormMode.CreateNewMap
                        || (editMode == ShowObjectMappingFormMode.ShowTableMappedObjects && this.originalComparisonObject.Source.ObjectType == "CustomQuery"));

            customQueryMappingControl.IsTargetQuery = (editMode == ShowObjectMappingFormMode.CreateNewMap
                        || (editMode == ShowObjectMappingFormMode.ShowTableMappedObjects && this.originalComparisonObject.Target.ObjectType == "CustomQuery"));

            IDbTable sourceObject = null;
            IDbTable targetObject = null;

            if (originalComparisonObject != null)
            {
                sourceObject = originalComparisonObject.Source as IDbTable;
                targetObject = originalComparisonObject.Target as IDbTable;
            }

            // Manual mapping, and comparisons with a backup, override the modes chosen above and
            // force both sides to object lists.
            if (editMode == ShowObjectMappingFormMode.ManuallyMap || CompareUtils.HasComparisonBackup(comparison))
            {
                MakeForMapping();
            }

            // A side whose original object is a custom query gets no preselected object in its
            // list.
            customQueryMappingControl.SourceDataObjectsView.Initialize(sourceObject != null && sourceObject.ObjectType == "CustomQuery"
                                                                   ? null : sourceObject);
            customQueryMappingControl.TargetDataObjectsView.Initialize(targetObject != null && targetObject.ObjectType == "CustomQuery"
                                                                   ? null : targetObject);

            if (editMode == ShowObjectMappingFormMode.ShowTableMappedObjects)
            {
                customQueriesMappingForm.Text = Devart.SytaTor.CompareRes.CustomQueriesMappingForm_thisShort_Text;
            }

            UpdateButtons();
        }


        public static bool NewMapping(ShowObjectMappingFormMode mode)
        {
            return mode == ShowObjectMappingFormMode.CreateNewMap || mode == ShowObjectMappingFormMode.ManuallyMap;
        }


        /// <summary>
        /// Returns the query being edited when the source side is in query mode, otherwise the
        /// object selected in the source list, which may be null.
        /// </summary>
        private IDbTable SourceObject
        {
            get
            {
                if (customQueryMappingControl.IsSourceQuery)
                {
                    return customQueryMappingControl.SourceQueryEdit.Query;
                }
                return customQueryMappingControl.SourceDataObjectsView.SelectedObject;
            }
        }


        private IDbTable TargetObject
        {
            get
            {
                if (customQueryMappingControl.IsTargetQuery)
                {
                    return customQueryMappingControl.TargetQueryEdit.Query;
                }
                return customQueryMappingControl.TargetDataObjectsView.SelectedObject;
            }
        }


        public ISchemaMappingData SchemaMappingData
        {
            get { return schemaMappingData; }
            set { schemaMappingData = value; }
        }

        /// <summary>
        /// Hides the object/query selector panels, limits both lists to unmapped objects and
        /// switches both sides to object lists, so only existing objects can be paired.
        /// </summary>
        private void MakeForMapping()
        {
            customQueryMappingControl.pnSourceSelector.Enabled = customQueryMappingControl.pnSourceSelector.Visible = false;
            customQueryMappingControl.pnTargetSelector.Enabled = customQueryMappingControl.pnTargetSelector.Visible = false;
            customQueryMappingControl.SourceDataObjectsView.ShowUnmappedOnly = true;
            customQueryMappingControl.TargetDataObjectsView.ShowUnmappedOnly = true;
            customQueryMappingControl.IsTargetQuery = false;
            customQueryMappingControl.IsSourceQuery = false;
            customQueriesMappingForm.Text = Devart.SytaTor.CompareRes.CustomQueriesMappingForm_thisShort_Text;
        }


        /// <summary>
        /// A new mapping, or one without an original object (nothing was selected when the dialog
        /// opened), always counts as changed.
        /// </summary>
        private bool Changed
        {
            get
            {
                return NewMapping(editMode) || originalComparisonObject == null || IsTypeCast(originalComparisonObject.Source, SourceObject) ||
                                               IsTypeCast(originalComparisonObject.Target, TargetObject);
            }
        }


        /// <summary>
        /// Runs the cancellable Validate on the thread pool. Any exception, including the one
        /// raised when the token is cancelled, yields false, and the error text is shown only if no
        /// cancellation was requested.
        /// </summary>
        private async Task<bool> ValidateAsync(bool needCreate, SourceType sourceType, CancellationTokenSource ctsValidate)
        {
            try
            {
                return await Task.Run(() => Validate(needCreate, sourceType, ctsValidate.Token), ctsValidate.Token);
            }
            catch (Exception ex)
            {
                if (!ctsValidate.Token.IsCancellationRequested)
                    ServiceManager.Messages.ShowError(customQueryMappingControl, ex.Message);
                return false;
            }
        }


        /// <summary>
        /// Synchronous form used by Apply and the editor validate command: MessageException and any
        /// other error are shown to the user and turned into false.
        /// </summary>
        bool Validate(bool needCreate, SourceType sourceType)
        {
            try
            {
                return Validate(needCreate, sourceType, CancellationToken.None);
            }
            catch (Exception ex)
            {
                ServiceManager.Messages.ShowError(customQueryMappingControl, ex.Message);
                return false;
            }
        }


        /// <summary>
        /// Checks the source and then the target query, each only if that side is in query mode and
        /// its flag is in sourceType. A failed script throws MessageException with the
        /// side-specific text; a cancellation seen between the two checks returns false.
        /// </summary>
        bool Validate(bool needCreate, SourceType sourceType, CancellationToken ct)
        {
            string message;
            if (customQueryMappingControl.IsSourceQuery && sourceType.HasFlag(SourceType.Source))
            {
                if (!ValidateQueryScript(true, needCreate, out message, ct))
                {
                    // fix message for try hide data object
                    if(message.Contains("ORA-00918"))
                        message = CompareSR.CustomQuery_UniqueColumnsWarning;
                    throw new MessageException(string.Format(System.Globalization.CultureInfo.CurrentCulture, CompareSR.CustomQuery_QuerySourceInvalid, message));
                }
            }

            if (ct.IsCancellationRequested)
                return false;

            if (customQueryMappingControl.IsTargetQuery && sourceType.HasFlag(SourceType.Target))
            {
                if (!ValidateQueryScript(false, needCreate, out message, ct))
                {
                    // fix message for try hide data object
                    if (message.Contains("ORA-00918"))
                        message = CompareSR.CustomQuery_UniqueColumnsWarning;
                    throw new MessageException(string.Format(System.Globalization.CultureInfo.CurrentCulture, CompareSR.CustomQuery_QueryTargetInvalid, message));
                }
            }

            return true;
        }

        /// <summary>
        /// Shared by OK (close true) and Map (close false). Validation here uses needCreate true,
        /// so each query is also described against its database before mapping.
        /// </summary>
        void Apply(bool close)
        {
            if (!Validate(true, SourceType.Both))
            {
                // Setting DialogResult to None keeps a modal form from closing on this click.
                customQueriesMappingForm.DialogResult = DialogResult.None;
                return;
            }

            // An unchanged existing mapping is not remapped; only edited query text is copied to
            // the original objects.
            if (!Changed)
            {
                TransferQueryTexts();
                return;
            }

            // The original object is passed only when editing an existing mapping, so the callback
            // can replace it; new mappings pass null.
            customMap(SourceObject, TargetObject, close, NewMapping(editMode) ? null : originalComparisonObject);

            // After Map, the dialog stays open for another pair: query editors are cleared and
            // object lists refresh their mapped state.
            if (!close)
            {
                if (customQueryMappingControl.IsSourceQuery)
                    customQueryMappingControl.SourceQueryEdit.Clear();
                else
                    customQueryMappingControl.SourceDataObjectsView.UpdateMapped();

                if (customQueryMappingControl.IsTargetQuery)
                    customQueryMappingControl.TargetQueryEdit.Clear();
                else
                    customQueryMappingControl.TargetDataObjectsView.UpdateMapped();

                editMode = ShowObjectMappingFormMode.ManuallyMap;
            }
        }


        /// <summary>
        /// Looks up the side's provider, then validates the script and name through CompareUtils.
        /// With needCreate, the side's query object gets the provider's schema as owner plus its
        /// connection support and is then described; message carries the failure text.
        /// </summary>
        bool ValidateQueryScript(bool source, bool needCreate, out string message, CancellationToken ct)
        {
            message = string.Empty;
            var provider = (IDatabaseMetadataProvider)(source ? ((IStorageRoutine)comparison).SourceProvider : ((IStorageRoutine)comparison).TargetProvider);

            bool isOk = CompareUtils.ValidateCustomQuery(comparison as DataComparison, source, editMode,
                                                         NewMapping(editMode) ? null : originalComparisonObject,
                                                         source ? customQueryMappingControl.SourceQueryEdit.QueryScript : customQueryMappingControl.TargetQueryEdit.QueryScript,
                                                         source ? customQueryMappingControl.SourceQueryEdit.QueryName : customQueryMappingControl.TargetQueryEdit.QueryName, ref message, ct);

            if (!isOk || !needCreate) return isOk;

            // This cast relies on the side being in query mode, which Validate checks before
            // calling here.
            var query = (DbCustomQuery)(source ? SourceObject : TargetObject);
            query.Owner = provider.SchemaName;
            query.ConnectionSupport = provider.ConnectionSupport;

            return ValidateQuery(query, out message);
        }


        /// <summary>
        /// Reports whether the current object differs from the original. Different object types, or
        /// two distinct non-query objects, count as different; two custom queries differ if their
        /// names or column sets differ.
        /// </summary>
        private bool IsTypeCast(IDbObject dbObject1, IDbTable dbObject2)
        {
            if (dbObject2.ObjectType != dbObject1.ObjectType ||
                (dbObject1.ObjectType != "CustomQuery" && dbObject1 != dbObject2))
            {
                return true;
            }

            if (dbObject1.ObjectType == "CustomQuery" &&
                (!IsQueryResultEquals((DbCustomQuery)dbObject1, (DbCustomQuery)dbObject2) || dbObject1.Name != dbObject2.Name))
            {
                return true;
            }

            return false;
        }


        /// <summary>
        /// Compares column sets without regard to order. Counts must match, then each column of
        /// query1 must equal some column of query2. For example, columns {A, B} against {B, A} give
        /// true, and {A, B} against {A, B, C} stop at the count check with false.
        /// </summary>
        private bool IsQueryResultEquals(DbCustomQuery query1, DbCustomQuery query2)
        {
            if (query1.Columns.Count != query2.Columns.Count)
            {
                return false;
            }

            foreach (DbColumn col1 in query1.Columns)
            {
                bool bFound = false;
                foreach (DbColumn col2 in query2.Columns)
                {
                    if (col1.Equals(col2))
                    {
                        bFound = true;
                        break;
                    }
                }
                if (!bFound)
                {
                    return false;
                }
            }
            return true;
        }


        /// <summary>
        /// Copies edited source text back into the original source and target objects when the
        /// current object is also a DbSourceObject and its text differs. This is how edits are kept
        /// when Apply finds no structural change.
        /// </summary>
        private void TransferQueryTexts()
        {
            if (originalComparisonObject != null)
            {
                if (originalComparisonObject.Source is DbSourceObject originalSourceObject)
                {
                    DbSourceObject obj = SourceObject as DbSourceObject;
                    if (obj != null && originalSourceObject.SourceTextInternal != obj.SourceTextInternal)
                    {
                        originalSourceObject.SourceTextInternal = obj.SourceTextInternal;
                    }
                }

                if (originalComparisonObject.Target is DbSourceObject originalTargetObject)
                {
                    DbSourceObject obj = TargetObject as DbSourceObject;
                    if (obj != null && originalTargetObject.SourceTextInternal != obj.SourceTextInternal)
                    {
                        originalTargetObject.SourceTextInternal = obj.SourceTextInternal;
                    }
                }
            }
        }

        /// <summary>
        /// A null query fails with an empty message. Only DbException from describing the query is
        /// turned into a message; other exceptions reach the caller's catch.
        /// </summary>
        private bool ValidateQuery(DbCustomQuery query, out string message)
        {
            message = string.Empty;
            if (query == null)
                return false;

            try
            {
                queryDescriber.DescribeQuery(query);
            }
            catch (DbException ex)
            {
                message = ex.Message;
                return false;
            }

            return true;
        }


        #endregion


        #region Virtual methods

        /// <summary>
        /// Recomputes every dependent UI state from the current mode and selection, so each handler
        /// that changes input calls it last.
        /// </summary>
        protected virtual void UpdateButtons()
        {
            customQueryMappingControl.SourceDataObjectsView.Visible = !customQueryMappingControl.IsSourceQuery;
            customQueryMappingControl.TargetDataObjectsView.Visible = !customQueryMappingControl.IsTargetQuery;
            customQueryMappingControl.SourceQueryEdit.Visible = customQueryMappingControl.IsSourceQuery;
            customQueryMappingControl.TargetQueryEdit.Visible = customQueryMappingControl.IsTargetQuery;
            // The same-query check box only applies when both sides are queries.
            customQueryMappingControl.chkUseSameQuery.Visible = customQueryMappingControl.IsSourceQuery && customQueryMappingControl.IsTargetQuery;

            customQueriesMappingForm.btValidate.Visible = customQueryMappingControl.IsSourceQuery || customQueryMappingControl.IsTargetQuery;
            // Validate is enabled only when at least one side is a query and every query side has
            // a non-empty script.
            customQueriesMappingForm.btValidate.Enabled = (customQueryMappingControl.IsSourceQuery || customQueryMappingControl.IsTargetQuery) &&
                (!customQueryMappingControl.IsSourceQuery || !string.IsNullOrEmpty(customQueryMappingControl.SourceQueryEdit.QueryScript)) &&
                (!customQueryMappingControl.IsTargetQuery || !string.IsNullOrEmpty(customQueryMappingControl.TargetQueryEdit.QueryScript));


            // For example, with SchemasMap["A"] holding an entry whose TargetSchema is "B", source
            // schema A with target schema B enables OK and Map, while target schema C disables
            // them.
            customQueriesMappingForm.btOk.Enabled = customQueriesMappingForm.btMap.Enabled = (SourceObject != null && TargetObject != null
                &&   (schemaMappingData == null || ( schemaMappingData.SchemasMap.ContainsKey(SourceObject.SchemaName) &&
                         schemaMappingData.SchemasMap[SourceObject.SchemaName].Any(x => x.TargetSchema == TargetObject.SchemaName))));

            // The cancel button shows one of two resource texts depending on whether OK is
            // enabled.
            customQueriesMappingForm.btCancel.Text = customQueriesMappingForm.btOk.Enabled
                ? Devart.SytaTor.CompareSR.Form_btCancel_Text
                : Devart.SytaTor.CompareSR.Form_btCancel_CloseText;

            var mappingProvider = comparison as ISchemaMappingProvider;
            if (mappingProvider != null)
                compareProviderSpecifics.GetDatabasesCount(mappingProvider, true);
            string sourceCaption = (customQueryMappingControl.IsSourceQuery
                ? Devart.SytaTor.CompareSR.CustomObjectMappingForm_SourceObject
                : Devart.SytaTor.CompareSR.CustomObjectMappingForm_SourceObjects);

            if (mappingProvider != null)
                compareProviderSpecifics.GetDatabasesCount(mappingProvider, false);
                
            string targetCaption = (customQueryMappingControl.IsTargetQuery
                    ? Devart.SytaTor.CompareSR.CustomObjectMappingForm_TargetObject
                    : Devart.SytaTor.CompareSR.CustomObjectMappingForm_TargetObjects);

            // Captions follow the comparison direction; when it runs target to source, the two
            // captions are exchanged.
            if (sourceToTarget)
            {
                customQueryMappingControl.SourceCaption = sourceCaption;
                customQueryMappingControl.TargetCaption = targetCaption;
            }
            else
            {
                customQueryMappingControl.SourceCaption = targetCaption;
                customQueryMappingControl.TargetCaption = sourceCaption;
            }
        }


        #endregion


        #region Handlers


        /// <summary>
        /// Handles the validate command raised inside a query editor. The editor name set in
        /// Initialize selects which side to check, and validation runs synchronously without
        /// describing the query.
        /// </summary>
        private void OnValidateClick(object sender, ItemClickEventArgs e)
        {
            if (!(sender is BarManager manager) || manager.Form == null || (string.IsNullOrEmpty(manager.Form.Name)))
                return;

            if (Validate(false, manager.Form.Name == SourceQuery ? SourceType.Source : SourceType.Target))
                ServiceManager.Messages.ShowInformation(customQueryMappingControl, CompareSR.CustomQuery_Validated);
        }

        /// <summary>
        /// Handles the form's Validate button: checks both sides without describing them, under a
        /// new cancellation source that the Cancel handler can trigger. Controls stay disabled
        /// while validation runs and are re-enabled afterwards even when it was cancelled.
        /// </summary>
        private async void OnValidateClick(object sender, EventArgs e)
        {

            var ctsValidate = new CancellationTokenSource();
            _validationCts = ctsValidate;

            var overlay = WaitOverlayControl.Show(customQueryMappingControl, 0);
            SetEnabledButtons(false);
            
            var valid = await ValidateAsync(false, SourceType.Both, ctsValidate);

            // After a cancel, the success message is not shown.
            if (!ctsValidate.Token.IsCancellationRequested)
            {
                WaitOverlayControl.Close(ref overlay);

                if (valid)
                    ServiceManager.Messages.ShowInformation(customQueryMappingControl,
                        (customQueryMappingControl.IsSourceQuery && customQueryMappingControl.IsTargetQuery)
                            ? CompareSR.CustomQuery_BothValidated
                            : CompareSR.CustomQuery_Validated);
            }
            SetEnabledButtons(true);
            _validationCts = null;
        }


        private void OnDataObjectViewSelectionChanged(object sender, EventArgs e)
        {
            UpdateButtons();
        }


        /// <summary>
        /// Bolds the checked radio button. When same-query is on but only the target side is a
        /// query, same-query is switched off and UpdateButtons is not called from this branch.
        /// </summary>
        private void OnCheckedChanged(object sender, EventArgs e)
        {
            CheckEdit checkEdit = (CheckEdit)sender;
            checkEdit.Font = checkEdit.Checked
                ? VisualStyleConstants.FontUIBold
                : VisualStyleConstants.FontUI;
            if (customQueryMappingControl.UseSameQuery && !customQueryMappingControl.IsSourceQuery && customQueryMappingControl.IsTargetQuery)
            {
                customQueryMappingControl.UseSameQuery = false;
            }
            else
            {
                UpdateButtons();
            }
        }


        /// <summary>
        /// Keeps the target editor in step with the source when same-query is on: the editor is
        /// made read-only and receives the source name and script, scrolled to the top-left.
        /// </summary>
        private void OnAnyInput(object sender, EventArgs e)
        {
            Devart.Shell.ITextEditor targetControl = customQueryMappingControl.TargetQueryEdit.QueryControl;

            // Unsubscribing before writing the target script stops that write from raising
            // QueryChanged and re-entering this handler; the subscription is restored below.
            customQueryMappingControl.TargetQueryEdit.QueryChanged -= OnAnyInput;
            customQueryMappingControl.TargetQueryEdit.SetEditorEnable(!customQueryMappingControl.UseSameQuery);
            if (customQueryMappingControl.UseSameQuery)
            {
                customQueryMappingControl.TargetQueryEdit.QueryName = customQueryMappingControl.SourceQueryEdit.QueryName;
                customQueryMappingControl.TargetQueryEdit.QueryScript = customQueryMappingControl.SourceQueryEdit.QueryScript;
                targetControl.SetScrollPosition(false, 0);
                targetControl.SetScrollPosition(true, 0);
            }
            customQueryMappingControl.TargetQueryEdit.QueryChanged += OnAnyInput;

            UpdateButtons();
        }

        /// <summary>
        /// Disables OK, Map, Validate and the whole mapping control during validation. Re-enabling
        /// goes through UpdateButtons so buttons that should stay disabled are disabled again.
        /// </summary>
        private void SetEnabledButtons(bool isEnabled)
        {
            customQueriesMappingForm.btOk.Enabled = customQueriesMappingForm.btMap.Enabled = customQueriesMappingForm.btValidate.Enabled = customQueryMappingControl.Enabled = isEnabled;
            if (isEnabled)
                UpdateButtons();
        }


        /// <summary>
        /// Only cancels a running validation; whether the dialog closes is left to the button
        /// itself.
        /// </summary>
        private void OnbtCancelClick(object sender, EventArgs e)
        {
            if (_validationCts != null)
                _validationCts.Cancel();
        }

        /// <summary>
        /// Applies the current pair but keeps the dialog open, then refreshes button state for the
        /// cleared inputs.
        /// </summary>
        private void OnbtMapClick(object sender, EventArgs e)
        {
            Apply(false);
            UpdateButtons();
        }


        /// <summary>
        /// Applies the current pair; a failed validation keeps the form open through DialogResult
        /// None.
        /// </summary>
        private void OnbtOkClick(object sender, EventArgs e)
        {
            Apply(true);
        }

        #endregion
    }
}
