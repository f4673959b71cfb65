/*
 * Runs the data comparison document view. A grid shows one row for each mapped table pair, and a
 * details panel below it holds a results control with the records of the focused pair.
 * FillResultsGrid turns each comparison object into a grid row through AddResult. Focus and column
 * changes reach UpdateDetails, which opens the results tab that matches the focused column.
 * fDirection is the sync direction shared by ChangeDirection, the synchronization wizard and
 * DoSynchronize. Filter commands edit a FilterState bit set that ApplyFilter turns into a grid
 * filter string, and SearchHelper passes find requests between the grid and the results control.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Win32;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using Devart.ComponentModel.Runtime;
using Devart.SytaTor;
using Devart.SytaTor.Compare.Data.Synchronization;
using Devart.SytaTor.Compare.Report;
using Devart.SytaTor.Compare.Wizards;
using Devart.SytaTor.Compare.UI.DataComparison;
using Devart.SytaTor.Compare.Forms.View;
using Devart.SytaTor.Compare.UI.Wizards.DatabaseSynchronization;
using Devart.SytaTor.DbObjects;

using Devart.SytaTor.Utils;

using Devart.Shell;
using Devart.SytaTor.Interfaces.Data.Controls;
using Devart.Shell.Common;
using Devart.Shell.Common.OptionGroup;
using Devart.Shell.Controls;
using Devart.Shell.Core.Interfaces.Services.Command;

namespace Devart.SytaTor.Compare
{
    /// <summary>
    /// Base data comparison control class
    /// </summary>
    public abstract class DataComparisonControl : ComparisonControl<DataComparisonObject>, ISearchable
    {
        /// <summary>
        /// Sync direction: true means source to target and false means target to source, as the
        /// ChangeDirection parameter describes. OnDirectionChanged flips it. DoSynchronize,
        /// CreateSynchronizationWizard and ShowEditPropertiesDialog read it to decide which side is
        /// written.
        /// </summary>
        private bool fDirection = true;
        /// <summary>
        /// Its ImageList supplies the images of the status editor that SetupGridContent builds, and
        /// it resolves the image indices of the two status items added in the constructor.
        /// </summary>
        private readonly ImagesProvider fImageMap = new ImagesProvider(new Size(24, 16));
        /// <summary>
        /// Holds the same object as DetailsToolbar, cast once in the constructor so its
        /// data-comparison-only properties can be used.
        /// </summary>
        private DataComparisonDetailsPanel detailsPanel;
        /// <summary>
        /// Typed copy of MainView, cast in the constructor, used wherever DataCompareGridView
        /// members such as UpdateCheckStates are needed.
        /// </summary>
        protected DataCompareGridView mainView;
        /// <summary>
        /// Handle of the column that was focused at the last UpdateDetails. -1 means none, so the
        /// next update treats the column as changed. IsNeedToUpdateDetails, UpdateDetails and
        /// resultsControl_SelectedTabChanged all compare against it.
        /// </summary>
        private int mlastFocusedColumnHandle = -1;
        /// <summary>
        /// True from BeforeGroupCheckToggle until GroupCheckToggled. While it is set, the per-row
        /// CheckChanged handler and UpdateSelectedRowCount return at once, so a group toggle
        /// refreshes only once, at its end.
        /// </summary>
        private bool fCheckChangedSuspended;
        /// <summary>
        /// Comparison value worked out by OnCustomColumnSort for one of the count columns before it
        /// is handed to the sort event.
        /// </summary>
        private int comparisonResult;
        /// <summary>
        /// Editor for the status column. It holds one item per state name, so a cell whose text
        /// matches an item shows that item's image.
        /// </summary>
        private RepositoryItemImageComboBox statusRepository;
        private DataComparisonResultsControl resultsControl;
        /// <summary>
        /// Passes Find and FindNext between the grid and the results control, and merges their
        /// FindAll results.
        /// </summary>
        private readonly SearchHelper searchHelper;
        /// <summary>
        /// Find Results entry waiting for its table to load into the results control. GoToResult
        /// sets it and GoToPendingResult uses it once and clears it.
        /// </summary>
        private ISearchResult pendingResult;

        /// <summary>
        /// Builds the child controls and the status items, then hooks the focus events that drive
        /// the LOB viewer target and the current search target.
        /// </summary>
        public DataComparisonControl(IIocContainer container)
            : base(container)
        {
            // Must run first: InitializeComponent creates resultsControl, which the next line
            // initializes.
            this.InitializeComponent();
            resultsControl.Initialize(container);
            PanelTop.ArrowButtonToolTip = CompareSR.DataCompareArrowButtonHint;
            // The cast holds because MainViewType returns DataCompareGridView as the view type.
            mainView = (DataCompareGridView)this.MainView;
            this.Components.Add(statusRepository);
            string statusText = CompareUtils.GetComparisonStateName(ComparisonState.Equal);
            // Each item uses the state name as both caption and value, so a status cell holding
            // CompareUtils.GetComparisonStateName output matches an item and shows its image.
            statusRepository.Items.Add(new ImageComboBoxItem(statusText, statusText, fImageMap.GetImageIndex(1839)));
            statusText = CompareUtils.GetComparisonStateName(ComparisonState.Different);
            statusRepository.Items.Add(new ImageComboBoxItem(statusText, statusText, fImageMap.GetImageIndex(1838)));

            // Delay of the timer-driven details update. OnMainViewFocusedColumnChanged restarts it
            // with the shorter 50 when only the column changes.
            UpdateTimerInterval = 300;

            this.HelpKeyword = DbHelpKeywords.DataComparison;

            this.mainView.ColumnPanelRowHeight = 21;
            // SourceTargetDetailPanelType names DataComparisonDetailsPanel, which is the type this
            // cast expects.
            detailsPanel = (DataComparisonDetailsPanel)this.DetailsToolbar;
            grid.GotFocus += grid_GotFocus;
            resultsControl.Enter += resultsControl_Enter;
            // The results control fills PanelDetails. Bringing it to the front keeps it above any
            // other child of that panel.
            resultsControl.BringToFront();

            // Target order matters: the grid is index 0 and the results control is index 1.
            // SearchableTarget falls back to index 0 until a focus event picks a target.
            searchHelper = new SearchHelper(this, grid, resultsControl);
        }

        /// <summary>
        /// Hooks the grid view's check, group-check and double-click events and docks the results
        /// control so it fills the details panel. Layout stays suspended while the controls are
        /// added.
        /// </summary>
        private void InitializeComponent()
        {
            resultsControl = new DataComparisonResultsControl();
            this.SuspendLayout();
            MainView.CheckChanged += gridView1_CheckChanged;
            MainView.BeforeGroupCheckToggle += gridView1_BeforeGroupCheckToggle;
            MainView.GroupCheckToggled += gridView1_GroupCheckToggled;
            MainView.DoubleClick += gridView1_DoubleClick;
            resultsControl.Name = "DataComparisonResultsControl";
            resultsControl.Dock = DockStyle.Fill;
            resultsControl.ResultGridCheckChanged += resultsControl_ResultGridCheckChanged;
            resultsControl.SelectedTabChanged += resultsControl_SelectedTabChanged;
            PanelDetails.Name = "PanelDetails";
            PanelDetails.Controls.Add(resultsControl);
            PanelDetails.Enter += PanelDetails_Enter;
            this.Name = "DataComparisonControl";
            this.AutoScrollMinSize = new Size(300, 200);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// While the grid has focus, the LOB viewer shows values through this control's results
        /// control, and Find starts in the grid.
        /// </summary>
        void grid_GotFocus(object sender, EventArgs e)
        {
            ServiceManager.GetService<IDataViewService>().ActiveLobDataControl = resultsControl;
            searchHelper.SetCurrentSearchable(grid);
        }

        /// <summary>
        /// Created lazily, and only once a comparison result exists. It gets the comparison, the
        /// document as error sink, the document name without extension, and any warnings cached
        /// from the loaded document.
        /// </summary>
        public override DatabaseSynchronization<DataComparisonObject> Synchronization
        {
            get
            {
                // No synchronization exists for an unknown provider, after disposal, or before the
                // first comparison has a result to synchronize. Callers must handle null here.
                if (isUnknownProvider || this.IsDisposed || (base.Synchronization == null && (Comparison == null || Comparison.Result == null)))
                {
                    return null;
                }

                // The first call after a result exists creates the synchronization. Storing it
                // through the setter makes every later call take the early return below.
                if (base.Synchronization == null)
                {
                    DataSynchronization dataSynchronization = Container.Resolve<DataSynchronization>();
                    dataSynchronization.Initialize(Comparison);
                    dataSynchronization.ErrorProvider = this.Document;
                    dataSynchronization.DocumentBaseName = Path.GetFileNameWithoutExtension(this.Document.Name);
                    // The engine's data synchronization writes to its target provider's database; it keeps no target schema.
                    // if (Comparison != null && Comparison.TargetProvider != null)
                    //     dataSynchronization.TargetSchema = Comparison.TargetProvider.SchemaName;

                    //add warnings cache
                    if (loadedDocumentIssues != null)
                        dataSynchronization.Warnings.IssuesCache.AddRange(loadedDocumentIssues);

                    // Through the base setter, so base.Synchronization is no longer null on later
                    // reads.
                    Synchronization = dataSynchronization;
                }

                return base.Synchronization;
            }
       }

        /// <summary>
        /// Gets or sets document filter state.
        /// </summary>
        public FilterState FilterState
        {
            // Returns None when there is no comparison yet. The setter writes straight into the
            // comparison, so it needs a comparison, and the filter travels with it
            // (ShowEditPropertiesDialog copies it into the clone).
            get { return this.Comparison?.FilterState ?? FilterState.None; }
            private set { this.Comparison.FilterState = value; }
        }

        /// <summary>
        /// Gets the details panel of the control.
        /// </summary>
        internal DataComparisonDetailsPanel DetailsPanel
        {
            get { return detailsPanel; }
            private set { detailsPanel = value; }
        }

        /// <summary>
        /// Gets the comparison object associated with the selected row.
        /// </summary>
        internal DataComparisonObject SelectedComparisonObject
        {
            get
            {
                // Group rows and invalid handles are not data rows, so the property is null while
                // a group header is focused or nothing is focused.
                if (mainView.IsDataRow(mainView.FocusedRowHandle))
                {
                    DataRow row = mainView.GetDataRow(mainView.FocusedRowHandle);
                    // Column "Object" is the second value of every row AddResult writes, so it
                    // holds the row's comparison object.
                    return row["Object"] as DataComparisonObject;
                }
                return null;
            }
        }

        #region Overriden methods

        /// <inheritdoc />
        protected override bool IsNeedToUpdateDetails
        {
            get
            {
                // Adds one more reason to the base check: focus moved to a different result column
                // than at the last update. For example, going from the Different column to the
                // source-only column on the same row makes this true even when the base says
                // false.
                bool result = base.IsNeedToUpdateDetails;
                GridColumn colum = mainView.FocusedColumn;
                // The literal "All" is checked beside DataCompareGridView.AllName, so either field
                // name counts as a result column here.
                result |= ((colum.FieldName == DataCompareGridView.DifferentName
                    || colum.FieldName == DataCompareGridView.AllName
                    || colum.FieldName == "All"
                    || colum.FieldName == DataCompareGridView.OnlySourceName
                    || colum.FieldName == DataCompareGridView.OnlyTargetName
                    || colum.FieldName == DataCompareGridView.ConflictName)
                     && this.mlastFocusedColumnHandle != mainView.FocusedColumn.ColumnHandle);
                return result;
            }
        }

        /// <summary>
        /// Get DataComparison Grid View type
        /// </summary>
        protected override Type MainViewType
        {
            get { return typeof(DataCompareGridView);}
        }

        /// <summary>
        /// Get DetailPanel type
        /// </summary>
        protected override Type SourceTargetDetailPanelType
        {
            get { return typeof(DataComparisonDetailsPanel); }
        }

        ///<summary>
        ///Indicates whether comparison unmodified columns should be hidden (in Data Comparison results)
        ///</summary>
        internal bool HideUnmodifiedColumns
        {
            // Reads from the details panel. The setter pushes one value to three places so they
            // stay in step.
            get {return detailsPanel.HideUnmodifiedColumns; }
            set {
                // The panel, the results control and the comparison all get the value.
                // ReadCustomTag restores it from the saved document and
                // cmdHideUnmodifiedColumns_Execute toggles it.
                detailsPanel.HideUnmodifiedColumns = value; 
                resultsControl.HideUnmodifiedColumns = value;
                Comparison.HideUnmodifiedColumns = value;
            }
        }

        private DataComparison Comparison
        {
            // Narrows base.Comparison to DataComparison so the data-only members (Result, Options,
            // providers, SetCache) can be reached.
            get { return (DataComparison)base.Comparison; }
        }

        public override void OnToolWindowActivated()
        {
            // After the base handling, points the LOB viewer at this control's results control,
            // the same as the focus and enter handlers do.
            base.OnToolWindowActivated();
            //make this control active for lob viewer
            ServiceManager.GetService<IDataViewService>().ActiveLobDataControl = resultsControl;
        }

        internal override bool ComparisonStart(bool needDescribe)
        {
            // Reset so that the first UpdateDetails after the compare sees a column change and
            // picks the matching tab.
            this.mlastFocusedColumnHandle = -1;
            // Empties the results control so it shows no records of the previous result while the
            // comparison runs.
            this.resultsControl.SetComparisonObject(null, null);
            // The options may have changed since the last run, so tab and column visibility are
            // recomputed before the base starts the compare.
            UpdateResultsWindowsTabsVisibility();

            return base.ComparisonStart(needDescribe);
        }

        protected override void SaveSelectionStatesOfComparisonObjects()
        {
            // The base saves its own state first. This override then stores the per-category
            // include flags of data objects in the comparison's cache.
            base.SaveSelectionStatesOfComparisonObjects();

            // Key is Name + Type concatenated, so two objects with the same name but different
            // types get separate entries.
            Dictionary<string, DataCompareCachedObject> cache = new Dictionary<string, DataCompareCachedObject>();

            IComparisonResult result = this.Comparison.Result;
            // Before the first compare there is no result, and so no selection to keep.
            if (result == null)
                return;
            for (int i = 0; i < result.ComparisonObjects.Count; i++)
            {
                DataComparisonObject comparisonObject = (DataComparisonObject)result.ComparisonObjects[i];
                // Only objects that can be scripted and are modified are cached. Others keep no
                // selection across a recompare.
                if (comparisonObject.CanIncludeInScript && comparisonObject.IsModified)
                {
                    // Each flag is true only when the object is included and at least one record
                    // of that category is included. For example, an included object with 3
                    // included source-only records and 0 included different records gets
                    // IncludeSource true and IncludeDifferent false.
                    DataCompareCachedObject cachedObject = new DataCompareCachedObject
                    {
                        Name = comparisonObject.Name,
                        Type = comparisonObject.ObjectType,
                        IncludeSource = comparisonObject.IncludeInScript && comparisonObject.IncludedSourceRecordCount > 0,
                        IncludeDifferent = comparisonObject.IncludeInScript && comparisonObject.IncludedDifferentRecordCount > 0,
                        IncludeTarget = comparisonObject.IncludeInScript && comparisonObject.IncludedTargetRecordCount > 0
                    };
                    // Dictionary.Add throws ArgumentException when a second object with the same
                    // name and type is met.
                    cache.Add(cachedObject.Name + cachedObject.Type, cachedObject);
                }
            }

            // The cache goes to the comparison. CmdShowObjectMapping_Execute calls this method
            // before it opens the properties wizard.
            Comparison.SetCache(cache);
        }

        /// <summary>
        /// Create DatabaseSynchronizationWizard
        /// </summary>
        /// <returns></returns>
        protected override IWizard CreateSynchronizationWizard()
        {
            if (this.Document != null)
                Tracer.WriteInfoLine("{0} (DataComparisonControl): Creating SynchronizationWizard...", this.Document.Name);

            // Warnings are refreshed before the wizard receives the synchronization, so the wizard
            // reads current ones.
            this.Synchronization.RefreshWarnings();
            var wizard = Container.Resolve<DatabaseSynchronizationWizard<DataComparisonObject>>();
            wizard.SetDatabaseSynchronization(this.Synchronization);

            // Connection support comes from the side that will be written. With fDirection true
            // that is the target provider, otherwise the source provider. It is null when that
            // provider is not an IDatabaseMetadataProvider.
            wizard.ConnectionSupport = (bool)fDirection
                ? Comparison.TargetProvider as IDatabaseMetadataProvider != null
                    ? ((IDatabaseMetadataProvider)Comparison.TargetProvider).ConnectionSupport : null
                : Comparison.SourceProvider as IDatabaseMetadataProvider != null
                    ? ((IDatabaseMetadataProvider)Comparison.SourceProvider).ConnectionSupport : null;

            wizard.Document = Document;
            
            return wizard;
        }

        /// <summary>
        /// start sync for data compare
        /// </summary>
        protected override void DoSynchronize(bool runInMainThread)
        {
            if (this.Document != null)
                Tracer.WriteInfoLine("{0} (DataComparisonControl): Synchronizing...", this.Document.Name);

            // Uses the lazily created synchronization from the getter and hands it the current
            // direction before the wizard sees it.
            var sync = (DataSynchronization)Synchronization;
            sync.Initialize(this.Comparison);
            // Trigger, schema and dependency settings are taken from whichever side will be
            // written to under the current direction.
            // The engine's data synchronization reads no trigger, schema or dependency settings of the written side
            // (its script is the rows' INSERT, UPDATE and DELETE statements): these lines wait for them.
            // sync.TargetEnabledTriggers = fDirection ? Comparison.TargetEnabledDdlTriggers : Comparison.SourceEnabledDdlTriggers;
            // sync.TargetDdlTriggersCount = fDirection ? Comparison.TargetDdlTriggersCount : Comparison.SourceDdlTriggersCount;
            // sync.TargetSchema = fDirection ? Comparison.TargetProvider.SchemaName : Comparison.SourceProvider.SchemaName;
            // sync.TargetDependencies = fDirection ? Comparison.TargetDependencies : Comparison.SourceDependencies;

            sync.SourceToTargetDirection = this.fDirection;

            // File name without extension, for example "Sales.xml" becomes "Sales". It is used as
            // the base name of generated sync output.
            sync.DocumentBaseName = Path.GetFileNameWithoutExtension(this.Document.Name);
            sync.Initialize(this.Comparison);
            // CreateSynchronizationWizard also refreshes the warnings. The synchronization is set
            // on the wizard again after direction and base name are filled in.
            DatabaseSynchronizationWizard<DataComparisonObject> wizard = (DatabaseSynchronizationWizard<DataComparisonObject>)CreateSynchronizationWizard();
            wizard.SetDatabaseSynchronization(sync);
            wizard.Execute();

            // A change to the wizard's options or warnings marks the document modified, and this
            // happens even if the wizard is then aborted.
            if (IsSyncDataChanged(wizard))
                this.Document.SetModified(true);

            // On abort no strategy is built and base.DoSynchronize does not run, so nothing is
            // synchronized.
            if (wizard.Aborted)//according to #46218 result document should not be removed
                return;

            IMetadataProvider targetProvider = null;
            IMetadataProvider sourceProvider = null;

            // The locals are swapped here and assigned crosswise in the parameters below. The net
            // effect is that the factory's SourceProvider is the comparison's source when
            // fDirection is true, and the comparison's target when it is false.
            if (fDirection)
            {
                targetProvider = Comparison.SourceProvider; 
                sourceProvider = Comparison.TargetProvider;
            }
            else
            {
                targetProvider = Comparison.TargetProvider;
                sourceProvider = Comparison.SourceProvider;
            }

            SynchronizationFactoryParameters parameters = new SynchronizationFactoryParameters
            {
                SourceProvider = targetProvider,
                TargetProvider = sourceProvider,
                DefaultFileName = wizard.DatabaseSynchronization.DefaultSynchronizationFilePath,
                Options = wizard.Options,
                Moniker = Document.Moniker,
                // The engine's data comparison reads no dependencies of the target's tables.
                // TargetDependencies = Comparison.TargetDependencies,
                Warnings = sync.Warnings,
                SourceToTargetDirection = sync.SourceToTargetDirection
            };

            // The factory is resolved by the registration name "DataCompare", with the container
            // itself passed as an argument.
            ISynchronizationStrategyFactory factory = Container.Resolve<ISynchronizationStrategyFactory>("DataCompare", Container);
            ISynchronizationStrategy strategy = factory.CreateStrategy(parameters);
            // The cast needs the factory to return an IDataSynchronizationStrategy. The
            // synchronization must have its strategy before the base runs it.
            sync.SynchronizationStrategy = (IDataSynchronizationStrategy)strategy;

            // The base runs the synchronization with the strategy just set.
            base.DoSynchronize(runInMainThread);

            if (this.Document != null)
                Tracer.WriteInfoLine("{0}: Synchronization completed.", this.Document.Name);
        }

        /// <summary>
        /// Determines whether the sync data has been changed.
        /// </summary>
        /// <param name="wizard">The wizard.</param>
        /// <returns></returns>
        protected virtual bool IsSyncDataChanged(DatabaseSynchronizationWizard<DataComparisonObject> wizard)
        {
            // True only when there is a document that is not already modified and the wizard
            // changed its options or its warnings. An already modified document is never marked
            // again.
            return this.Document != null && 
                !this.Document.Modified && 
                (wizard.AreOptionsChanged  || wizard.AreWarningsChanged);
        }

        /// <summary>
        /// Updates help keyword for DataCompare
        /// </summary>
        protected override void ShowProgressBar(bool show)
        {
            base.ShowProgressBar(show);
            // Help points to the progress topic while the bar is shown and back to the data
            // comparison topic when it is hidden.
            this.HelpKeyword = show ? DbHelpKeywords.DataComparisonProgress : DbHelpKeywords.DataComparison;
        }

        protected override IPopupProvider CreatePopupProvider()
        {
            // The context menu of this view comes from a data-comparison-specific popup provider.
            return new DataComparisonPopupProvider();
        }

        /// <inheritdoc/>
        protected override void UpdateMainView()
        {
            base.UpdateMainView();
            if (Comparison != null)
            {
                // Keeps the grid's full-name display flag the same as the comparison's after each
                // base view update.
                mainView.NeedGenerateObjectsFullName = Comparison.NeedGenerateObjectsFullName;
            }
       } 

        /// <summary>
        /// ReadCustomTag
        /// </summary>
        protected override void ReadCustomTag(XmlReader reader)
        {
            // Tag names are compared ignoring case. bool.Parse takes "True" or "False" in any
            // case. Any other text throws FormatException, which is not caught here.
            if (String.Compare(reader.Name, "HideUnmodifiedColumns", StringComparison.OrdinalIgnoreCase) == 0)
            {
                HideUnmodifiedColumns = bool.Parse(reader.ReadString());
            }
            else if (String.Compare(reader.Name, "Filter", StringComparison.OrdinalIgnoreCase) == 0 &&
                reader.HasAttributes && reader.MoveToAttribute(ValueAttribute))
            {
                try
                {
                    // Parsed with the current culture. Any integer is cast to FilterState with no
                    // range check, so unknown bits are kept.
                    FilterState = (FilterState)int.Parse(reader.Value, CultureInfo.CurrentCulture);
                }
                catch (Exception e)
                {
                    // Missing, malformed or out-of-range numbers reset the filter to None. Any
                    // other exception is passed on.
                    if (e is ArgumentNullException || e is FormatException || e is OverflowException)
                        FilterState = FilterState.None;
                    else
                        throw;
                }
            }
        }

        protected override IStorageComparison CreateComparison()
        {
            if (this.Document != null)
                Tracer.WriteInfoLine("{0} (DataComparisonControl): Creating Comparison.", this.Document.Name);

            // The container's IDataComparison must be a DataComparison for this cast to hold.
            DataComparison comparison = (DataComparison)Container.Resolve<IDataComparison>();
            comparison.StatusBarProvider = new ComparisonStatusBarProvider();
            // Comparison errors are reported through the document.
            comparison.ErrorProvider = this.Document;            

            return comparison;
        }

        protected override bool IsRowCanBeIncludedInScript(DataRow row)
        {
            DataComparisonObject comparisonObject = (DataComparisonObject)row["Object"];
            // A row can be scripted only when its object has records and may be included in a
            // script.
            return comparisonObject.HasRecords && comparisonObject.CanIncludeInScript;
        }

        protected override bool IsRowIncludedInScript(DataRow row)
        {
            return ((DataComparisonObject) row["Object"]).IncludeInScript;
        }

        /// <summary>
        /// Sets include value in script to a row
        /// </summary>
        /// <param name="rowHandle">Row handle</param>
        /// <param name="include">new state of the checkbox</param>
        protected override void SetIncludeInScript(int rowHandle, bool include, bool force)
        {
            // Sets the include cell of the row through the grid's check-state API.
            this.mainView.SetCellCheckState(this.mainView.Columns[DataCompareGridView.IncludeName], rowHandle, include ? CheckState.Checked : CheckState.Unchecked);
        }

        /// <summary>
        /// Sets initial grid content.
        /// </summary>
        protected override void SetupGridContent()
        {
            Tracer.WriteInfoLine("(DataComparisonControl): Setting Grid Content.");

            // The Begin calls are paired with EndUpdate and EndInit in the finally block, in
            // reverse order, so the view is released even if setup throws.
            MainView.BeginInit();
            MainView.BeginUpdate();
            try
            {
                base.SetupGridContent();

                // The column order must match, one by one, the 17 values AddResult writes for each
                // row: include, object, owner and name of source, three result infos, equal count,
                // conflict text, target name and owner, filter, three included counts, validity,
                // status.
                gridContent.Columns.Add(DataCompareGridView.IncludeName, typeof(DataComparisonObjectCheckInfo));
                gridContent.Columns.Add("Object", typeof(DataComparisonObject));
                gridContent.Columns.Add("SourceOwner"); //for grouping
                gridContent.Columns.Add("SourceObject");//for sorting
                gridContent.Columns.Add(DataCompareGridView.OnlySourceName, typeof(DataComparisonResultInfo));
                gridContent.Columns.Add(DataCompareGridView.DifferentName, typeof(DataComparisonResultInfo));
                gridContent.Columns.Add(DataCompareGridView.OnlyTargetName, typeof(DataComparisonResultInfo));
                // Holds the equal record count already formatted as text ("N/A" for objects with
                // errors), not a number.
                gridContent.Columns.Add(DataCompareGridView.AllName);
                // Holds "sourceConflicts|targetConflicts" text, so "0|0" means no conflicts.
                // ApplyFilter compares against that text.
                gridContent.Columns.Add(DataCompareGridView.ConflictName);
                gridContent.Columns.Add("TargetObject");
                gridContent.Columns.Add("TargetOwner");
                // AddResult writes null here. ChangeDirection fills it with the filter text while
                // the filter column is visible.
                gridContent.Columns.Add("Filter");
                // The three int columns hold the included record counts of each category.
                // ApplyFilter tests them against zero.
                gridContent.Columns.Add("FilterDifferent", typeof(int));
                gridContent.Columns.Add("FilterInSource", typeof(int));
                gridContent.Columns.Add("FilterInTarget", typeof(int));
                // Holds DataComparisonRepositoryItemIncludeEdit.EnabledFor of the object. The
                // valid and invalid filters test it.
                gridContent.Columns.Add("colValidityCache", typeof(bool));
                gridContent.Columns.Add(DataCompareGridView.ColStatus);

                // PopulateColumns creates one grid column per table column, so the editors below
                // can be looked up by field name.
                MainView.PopulateColumns();

                DataComparisonRepositoryItemIncludeEdit collSchemaCheckEdit = new DataComparisonRepositoryItemIncludeEdit();
                RepositoryItemCompareResultEdit collDifferentEdit = new RepositoryItemCompareResultEdit();
                RepositoryItemCompareResultEdit collSourceEdit = new RepositoryItemCompareResultEdit();
                RepositoryItemCompareResultEdit collTargetEdit = new RepositoryItemCompareResultEdit();

                // Status cells draw their images from fImageMap's list through this editor.
                statusRepository = new RepositoryItemImageComboBox
                {
                    SmallImages = this.fImageMap.ImageList
                };

                // Adding the editors to Components ties their disposal to this control's component
                // container.
                this.Components.Add(collSchemaCheckEdit);
                this.Components.Add(collDifferentEdit);
                this.Components.Add(collSourceEdit);
                this.Components.Add(collTargetEdit);

                MainView.Columns[DataCompareGridView.IncludeName].ColumnEdit = collSchemaCheckEdit;
                MainView.Columns[DataCompareGridView.OnlySourceName].ColumnEdit = collSourceEdit;
                MainView.Columns[DataCompareGridView.DifferentName].ColumnEdit = collDifferentEdit;
                MainView.Columns[DataCompareGridView.OnlyTargetName].ColumnEdit = collTargetEdit;
                MainView.Columns[DataCompareGridView.ColStatus].ColumnEdit = statusRepository;
            }
            finally
            {
                MainView.EndUpdate();
                MainView.EndInit();
            }
        }

        protected override void ApplyFilter()
        {
            StringBuilder filter = new StringBuilder();
            string txtToFind = FilterControl.Text;
            

            // An empty or null search text adds no name condition.
            if (!string.IsNullOrEmpty(txtToFind))
            {
                // The escaped text is wrapped in % on both sides, so "ord" matches "Orders" and
                // "NewOrd".
                string pattern = "%" + FilterControlUtils.EscapeSearchFilter(txtToFind) + "%";

                BinaryOperator op1 = new BinaryOperator("SourceObject", pattern, BinaryOperatorType.Like);
                BinaryOperator op2 = new BinaryOperator("TargetObject", pattern, BinaryOperatorType.Like);

                // A row matches when either its source or its target table name matches.
                GroupOperator groupOperator = new GroupOperator(GroupOperatorType.Or, op1, op2);

                filter.Append("(").Append(groupOperator.ToString()).Append(")");
            }

            StringBuilder stateFilter = new StringBuilder();
            // Only one category clause is used, in the order unselected, selected, conflict.
            // OnFilterCategoryClick clears all three bits before setting one.
            if ((this.FilterState & FilterState.FilterUnselected) > 0)
            {
                stateFilter.Append("(");
                stateFilter.Append(string.Format("[FilterDifferent] <> 0 Or [FilterInSource] <> 0 Or [FilterInTarget] <> 0"));
                // The conflict test is added only while the conflict column is visible. "0|0" is
                // the text AddResult writes when there are no conflicts.
                if (mainView.Columns[DataCompareGridView.ConflictName].Visible == true)
                    stateFilter.Append(" Or [Conflict] <> '0|0'");

                stateFilter.Append(")");
            }

            else if ((this.FilterState & FilterState.FilterSelected) > 0)
            {
                stateFilter.Append("[FilterDifferent] == 0 And [FilterInSource] == 0 And [FilterInTarget] == 0");
                if (mainView.Columns[DataCompareGridView.ConflictName].Visible == true)
                    stateFilter.Append(" And [Conflict] == '0|0'");
            }
            else if ((this.FilterState & FilterState.FilterConflict) > 0)
            {
                stateFilter.Append("[Conflict] <> '0|0'");
            }
            // Include filtering narrows only when exactly one of the two flags is set. Both or
            // neither add no clause, which is how "show all" works once FilterState is not None.
            bool es = (this.FilterState & FilterState.FilterEditableStatus) > 0;
            bool enoState = (this.FilterState & FilterState.FilterNotEditableStatus)>  0;
            if (es && !enoState)
            {
                // Joins the include clause onto any category clause already written.
                if (stateFilter.Length > 0)
                {
                    stateFilter.Append(" And ");
                }
                stateFilter.AppendFormat(
                    CultureInfo.InvariantCulture,
                    "[{0}] = 'True'",
                    DataCompareGridView.IncludeName);
            }
            else if (enoState && !es)
            {
                // If there is a filter string, append the logical AND operator.
                if (stateFilter.Length > 0)
                {
                    stateFilter.Append(" And ");
                }
                stateFilter.AppendFormat(
                    CultureInfo.InvariantCulture,
                    "[{0}] = 'False'",
                    DataCompareGridView.IncludeName);
            }

            // Validity uses the same one-of-two rule, applied to colValidityCache.
            bool validObjects = (this.FilterState & FilterState.FilterValidObjects) > 0;
            bool invalidObjects = (this.FilterState & FilterState.FilterInvalidObjects) > 0;
            if (validObjects && !invalidObjects)
            {
                if (stateFilter.Length > 0)
                {
                    stateFilter.Append(" And ");
                }

                stateFilter.AppendFormat(CultureInfo.InvariantCulture,
                                "[{0}] = True",
                                "colValidityCache");
            }
            else if (invalidObjects && !validObjects)
            {
                if (stateFilter.Length > 0)
                {
                    stateFilter.Append(" And ");
                }

                stateFilter.AppendFormat(CultureInfo.InvariantCulture,
                                "[{0}] = False",
                                "colValidityCache");
            }


            // The name clause is joined last. For example, FilterUnselected, FilterEditableStatus
            // and the text "ord" give "([FilterDifferent] <> 0 Or ...) And [include] = 'True' And
            // (name Like clause)".
            if (filter.Length > 0)
            {
                if (stateFilter.Length > 0)
                    stateFilter.Append(" And ");

                stateFilter.Append(filter.ToString());
            }

            // The filter is set only when the table has rows. After the base runs, it is set again
            // on the view below regardless of row count.
            if (gridContent.Rows.Count != 0)
                this.mainView.Columns.View.ActiveFilterString = stateFilter.ToString();

            // Filtering can change the focused row, so the details are refreshed before the base
            // handling.
            UpdateDetails();

            base.ApplyFilter();

            if (Document != null && !string.IsNullOrEmpty(txtToFind))
                Tracer.WriteInfoLine("{0} (DataComparisonControl): Filter \"{1}\" was applied.", Document.Name, txtToFind);

            this.mainView.ActiveFilterString = stateFilter.ToString();

            // With a search text, the first row that passes the filter gets focus.
            if (!string.IsNullOrEmpty(txtToFind))
                FilterControlUtils.NavigateToFirstRow(mainView);
        }

        protected override void OnFilterCategoryClick(ICommand command)
        {
            if (Document != null)
                Tracer.WriteInfoLine("{0} (DataComparisonControl): Changing category for filter (Command = '{1}').", Document.Name, command.Name);

            if (command.Name == "ComparisonFilterAll")
            {
                // "All" clears every bit, including the include and validity flags.
                FilterState = FilterState.None;
            }

            else if (command.Name == "ComparisonFilterSelected")
            {
                // Turns on "included" when it is off. It turns it off only while "not included" is
                // on, so one of the pair always stays. Example: from None, Selected shows only
                // included rows. UnSelected then sets both, which shows all. Selected again clears
                // it, which leaves only non-included rows.
                if ((this.FilterState & FilterState.FilterEditableStatus) == 0)
                    this.FilterState |= FilterState.FilterEditableStatus;
                else if ((this.FilterState & FilterState.FilterNotEditableStatus) > 0)
                    this.FilterState ^= FilterState.FilterEditableStatus;
            }

            else if (command.Name == "ComparisonFilterUnSelected")
            {
                // Mirror of the Selected case for the "not included" flag.
                if ((this.FilterState & FilterState.FilterNotEditableStatus) == 0)
                    this.FilterState |= FilterState.FilterNotEditableStatus;
                else if ((this.FilterState & FilterState.FilterEditableStatus) > 0)
                    this.FilterState ^= FilterState.FilterNotEditableStatus;
            }

            else if (command.Name == "ComparisonFilterValid")
            {
                // Same one-of-two toggle for the validity pair. The Valid and InValid commands are
                // hidden by CmdFilterItem_Update.
                if ((this.FilterState & FilterState.FilterValidObjects) == 0)
                    this.FilterState |= FilterState.FilterValidObjects;
                else if ((this.FilterState & FilterState.FilterInvalidObjects) > 0)
                    this.FilterState ^= FilterState.FilterValidObjects;
            }

            else if (command.Name == "ComparisonFilterInValid")
            {
                if ((this.FilterState & FilterState.FilterInvalidObjects) == 0)
                    this.FilterState |= FilterState.FilterInvalidObjects;
                else if ((this.FilterState & FilterState.FilterValidObjects) > 0)
                    this.FilterState ^= FilterState.FilterInvalidObjects;
            }
            else
            {
                // Handles Different, Equal, Conflict and any other command name. The category bits
                // are exclusive.
                if (this.FilterState == FilterState.None)
                {
                    // From None, all four pair flags are set. This narrows nothing, but
                    // FilterState is no longer None, so the "All" command shows unchecked.
                    this.FilterState |= FilterState.FilterNotEditableStatus;
                    this.FilterState |= FilterState.FilterEditableStatus;
                    this.FilterState |= FilterState.FilterValidObjects;
                    this.FilterState |= FilterState.FilterInvalidObjects;
                }

                // XOR on a bit that is set clears it. All three category bits are cleared first,
                // so at most one remains after the next step.
                if ((this.FilterState & FilterState.FilterUnselected) > 0)
                    this.FilterState ^= FilterState.FilterUnselected;
                if ((this.FilterState & FilterState.FilterSelected) > 0)
                    this.FilterState ^= FilterState.FilterSelected;
                if ((this.FilterState & FilterState.FilterConflict) > 0)
                    this.FilterState ^= FilterState.FilterConflict;
 
                // Different maps to FilterUnselected (rows with included records), Equal to
                // FilterSelected, and Conflict to FilterConflict.
                if (command.Name == "ComparisonFilterDifferent")
                    this.FilterState |= FilterState.FilterUnselected;
                else if (command.Name == "ComparisonFilterEqual")
                    this.FilterState |= FilterState.FilterSelected;
                else if (command.Name == "ComparisonFilterConflict")
                    this.FilterState |= FilterState.FilterConflict;
            }
            // The base handling runs after FilterState has been updated.
            base.OnFilterCategoryClick(command);
        }

        protected override void OnComparisonDone(ComparisonOperation comparisonOperation)
        {
            base.OnComparisonDone(comparisonOperation);

            // When the current direction is target to source, ChangeDirection applies it again to
            // the new results: column captions, object directions and one-to-many mapping errors.
            if (!fDirection)
                ChangeDirection(fDirection);

            // The synchronization is pointed at the comparison that has just finished.
            Synchronization.Initialize(Comparison);
        }

        /// <summary>
        /// Populates the results grid.
        /// </summary>
        protected override void FillResultsGrid()
        {
            // Nothing to show when the result has no object list. The grid keeps its current data
            // source.
            if (Comparison.Result.ComparisonObjects == null)
                return;

            // Detached while rows are added, so the grid binds once when the data source is set
            // back.
            grid.DataSource = null;

            bool hasConflict = false;
            bool hasFilteredObject = false;

            ServiceManager.StatusBar.SetText(string.Empty);
            foreach (DataComparisonObject comparisonObject in Comparison.Result.ComparisonObjects)
            {
                // Unmapped objects get no row. AddResult may also skip an object, but the flags
                // and error checks below still run for it.
                if (!comparisonObject.Unmapped)
                {
                    AddResult(comparisonObject);

                    // The filter column is shown when any compared object has a filter on its
                    // source or target side.
                    hasFilteredObject |= comparisonObject.IncludeInComparison && (comparisonObject.IsSourceFiltered || comparisonObject.IsTargetFiltered);

                    // Once a conflict has been found, later objects are not checked again.
                    if (!hasConflict && comparisonObject.ComparisonResult != null)
                    {
                       hasConflict = comparisonObject.ComparisonResult.ConflictedSourceRecordCount +
                             comparisonObject.ComparisonResult.ConflictedTargetRecordCount > 0;
                    }

                    // Column errors are checked for the comparison's current direction and added
                    // under the document's moniker.
                    CompareUtils.CheckDataComparisonColumnsForErrors(Document, comparisonObject, Comparison.SourceToTargetDirection, Document.Moniker);
                }
            }

            // The filter and conflict columns show only when at least one row needs them.
            // ApplyFilter reads the conflict column's visibility.
            mainView.Columns[DataCompareGridView.FilterName].Visible = hasFilteredObject;
            mainView.Columns[DataCompareGridView.ConflictName].Visible = hasConflict;

            resultsControl.UpdateTabsVisibility(hasConflict);
            
            grid.DataSource = gridContent;

            MainView.BeginUpdate();
            try
            {
                foreach (GridColumn column in MainView.Columns)
                {
                    // Only check columns stay editable. Every other column is read-only.
                    column.OptionsColumn.AllowEdit = mainView.IsCheckColumn(column);
                }
            }
            finally
            {
                MainView.EndUpdate();
            }
            // -1 makes BestFitColumns measure all rows, not only the visible ones.
            MainView.BestFitMaxRowCount = -1;
            MainView.BestFitColumns();

            // Refreshes the "included of total" records text for the new rows.
            UpdateSelectedRowCount();
        }

        protected override void OverrideChangeProperties()
        {
            // Opens the properties wizard with no object preselected.
            ShowEditPropertiesDialog(null);
        }

        /// <summary>
        /// Shows tooltips for errors, warnings and filters of the comparison objects.
        /// </summary>
        protected override void GetToolTipInfo(ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            // Only data cells get tooltips. Group rows return no DataRow and are skipped.
            GridHitInfo hitInfo = mainView.CalcHitInfo(e.ControlMousePosition);
            if (!hitInfo.InRowCell)
                return;

            DataRow row = mainView.GetDataRow(hitInfo.RowHandle);
            if (row == null)
                return;

            DataComparisonObject comparisonObject = row["Object"] as DataComparisonObject;
            // On the include column an error message takes priority over a validity warning, and
            // only one tooltip is shown.
            if (hitInfo.Column.FieldName == DataCompareGridView.IncludeName)
            {
                if (!string.IsNullOrEmpty(comparisonObject.ErrorMessage))
                {
                    e.Info = new ToolTipControlInfo(mainView, comparisonObject.ErrorMessage, GlossaryRes.Error, ToolTipIconType.Error);
                    return;
                }
                if (!string.IsNullOrEmpty(comparisonObject.ValidityDescription))
                {
                    e.Info = new ToolTipControlInfo(mainView, comparisonObject.ValidityDescription, GlossaryRes.Warning, ToolTipIconType.Warning);
                    return;
                }
            }
            else if (hitInfo.Column.FieldName == DataCompareGridView.FilterName)
            {
                if (comparisonObject.IsSourceFiltered || comparisonObject.IsTargetFiltered)
                {
                    // The filter tooltip shows the full source-to-target filter of the object,
                    // with the filter image.
                    e.Info = new ToolTipControlInfo(comparisonObject, CompareUtils.GetFullFilter(comparisonObject, true), CompareSR.FilterCmdToolTip)
                    {
                        ToolTipImage = ServiceManager.Images.GetImage(1829)
                    };
                }
            }
        }

        protected override void UpdateGrouping()
        {
            // Grouping of this view is always by the status column.
            mainView.GroupByStatusColumn();
        }

        /// <summary>
        /// Updates the results control and the details toolbar for the focused row.
        /// </summary>
        protected override void UpdateDetails()
        {
            // Skipped while an operation runs, so a compare or sync is not disturbed by details
            // loading.
            if (RunningOperation)
                return;

            Cursor oldCursor = this.Cursor;
            // The wait cursor is restored in finally, and the last column handle is recorded there
            // even if loading fails.
            this.Cursor = Cursors.WaitCursor;
            try
            {
                bool isDataRowFocused = mainView.IsValidRowHandle(mainView.FocusedRowHandle) && !mainView.IsGroupRow(mainView.FocusedRowHandle);
                bool columnChanged = this.mlastFocusedColumnHandle != mainView.FocusedColumn.ColumnHandle;
                string fieldName = mainView.FocusedColumn.FieldName;

                DataComparisonResultTab? selectedTab = null;
                // A tab is requested only when the column changed and a data row has focus.
                // Otherwise the tab is null and no tab is requested.
                if (columnChanged && isDataRowFocused
                    && (fieldName == DataCompareGridView.IncludeName
                        || fieldName == DataCompareGridView.DifferentName
                        || fieldName == DataCompareGridView.OnlySourceName
                        || fieldName == DataCompareGridView.OnlyTargetName
                        || fieldName == DataCompareGridView.AllName
                        || fieldName == DataCompareGridView.ConflictName))
                {
                    selectedTab = GetResultTab(fieldName);
                }

                // A group or empty focus clears the results control.
                resultsControl.SetComparisonObject(isDataRowFocused ? SelectedComparisonObject : null, selectedTab);
                // Runs after the table's records are loaded, so a Find Results entry waiting for
                // this table can be reached.
                GoToPendingResult();

                // After a column click has switched tabs, focus goes back to the grid.
                if (columnChanged)
                    FocusMainGrid();
            }
            finally
            {
                this.Cursor = oldCursor;
                this.mlastFocusedColumnHandle = mainView.FocusedColumn.ColumnHandle;
            }

            UpdateDetailsPanelButtons();

            // Handles below zero (group rows or no row) hide the source and target labels.
            if (mainView.FocusedRowHandle < 0)
            {
                DetailsToolbar.SetLabelsVisible(false);
            }
            else
            {
                DataRow row = mainView.GetDataRow(mainView.FocusedRowHandle);
                if (row != null)
                {
                    DataComparisonObject comparisonObject = (DataComparisonObject)row["Object"];
                    // The name and type are updated only for sides that exist, so a one-sided
                    // object leaves the other side's values as they were.
                    if (comparisonObject.Source != null)
                    {
                        DetailsToolbar.SourceObjectName = comparisonObject.GetObjectFullName(comparisonObject.Source, null);
                        DetailsToolbar.SourceObjectType = comparisonObject.Source.ObjectType;
                    }
                    if (comparisonObject.Target != null)
                    {
                        DetailsToolbar.TargetObjectName = comparisonObject.GetObjectFullName(comparisonObject.Target, null);
                        DetailsToolbar.TargetObjectType = comparisonObject.Target.ObjectType;
                    }
                    DetailsToolbar.ComparisonState = comparisonObject.State;
                    DetailsToolbar.SetLabelsVisible(true);
                }
            }

            base.UpdateDetails();
        }

        /// <summary>
        /// Updated the top text showing selected records amount.
        /// </summary>
        void UpdateSelectedRowCount()
        {
            // Skipped during a group toggle. GroupCheckToggled calls it again once the flag is
            // cleared.
            if (this.fCheckChangedSuspended)
                return;

            Int64 recordsIncludedSum = 0;
            Int64 recordsSum = 0;

            // Every row counts toward the total, but only included objects count toward the
            // selected number. For example, an included row with 2 included different and 3
            // included source-only records adds 5 to the selected count.
            for (int rowIndex = 0; rowIndex < gridContent.Rows.Count; rowIndex++)
            {
                DataComparisonObject co = gridContent.Rows[rowIndex]["Object"] as DataComparisonObject;
                if (co.IncludeInScript)
                {
                    recordsIncludedSum += co.ComparisonResult.IncludedDifferentRecordCount;
                    recordsIncludedSum += co.ComparisonResult.IncludedSourceRecordCount;
                    recordsIncludedSum += co.ComparisonResult.IncludedTargetRecordCount;
                }
                recordsSum += co.ComparisonResult.SourceRecordCount;
                recordsSum += co.ComparisonResult.TargetRecordCount;
                recordsSum += co.ComparisonResult.DifferentRecordCount;
            }
            // Both sums are formatted with the invariant culture into the top panel's text.
            PanelTop.SelectedObjectsText = string.Format(CultureInfo.InvariantCulture, CompareSR.DataCompareTopPanelSection, recordsIncludedSum, recordsSum);
        }

        /// <summary>
        /// Prepares results for each comparison object with different conflicts.
        /// </summary>
        /// <param name="o">The comparison object.</param>
        protected void AddResult(DataComparisonObject o)
        {
            // Objects excluded from comparison or without a result get no row.
            if (!o.IncludeInComparison || o.ComparisonResult == null)
                return;

            // An object with no compare columns and no records gets no row.
            if (o.CompareColumns.Count==0 && !o.HasRecords)
                return;

            string sourceObject = string.Empty;
            string sourceSchema = string.Empty;
            string targetObject = string.Empty;
            string targetSchema = string.Empty;

            if (o.Source != null)
            {
                sourceObject = o.Source.TableName;
                // The schema comes from the provider. A missing provider gives null rather than an
                // empty string.
                sourceSchema = Comparison.SourceProvider?.SchemaName;
            }

            if (o.Target != null)
            {
                targetObject = o.Target.TableName;
                targetSchema = Comparison.TargetProvider?.SchemaName;
            }
            // Positions must match the columns created in SetupGridContent, in order.
            gridContent.Rows.Add(
                new object[]
                    {
                        new DataComparisonObjectCheckInfo(o),
                        o,                        
                        sourceSchema,
                        sourceObject,
                        new DataComparisonResultInfo(o, ComparisonState.OnlyInSource),
                        new DataComparisonResultInfo(o, ComparisonState.Different),
                        new DataComparisonResultInfo(o, ComparisonState.OnlyInTarget),
                        (!string.IsNullOrEmpty(o.ValidityDescription) || !string.IsNullOrEmpty(o.ErrorMessage)) 
                            ? CompareSR.NA 
                            : o.ComparisonResult.EqualRecordCount.ToString("N0", CultureInfo.CurrentCulture),
                        string.Format(CultureInfo.CurrentCulture, "{0}|{1}", o.ComparisonResult.ConflictedSourceRecordCount, o.ComparisonResult.ConflictedTargetRecordCount),
                        targetObject,
                        targetSchema,
                        null,
                        o.IncludedDifferentRecordCount,
                        o.IncludedSourceRecordCount,
                        o.IncludedTargetRecordCount,
                        Wizards.DataComparisonRepositoryItemIncludeEdit.EnabledFor(o),
                        CompareUtils.GetComparisonStateName(o.State)
                    }
                );
        }

        /// <inheritdoc />
        protected override void OnEnter(EventArgs e)
        {
            // Entering the control makes its results control the LOB viewer target before the base
            // handling.
            ServiceManager.GetService<IDataViewService>().ActiveLobDataControl = resultsControl;
            base.OnEnter(e);
        }

        /// <inheritdoc />
        protected override ComparisonReportOptionGroup CreateComaprisonReportOptions()
        {
            // Report type is the data difference report, with comparison settings allowed and no
            // object list preset.
            var options = base.CreateComaprisonReportOptions();
            IOptionGroup comparisonOptions = Comparison.Options;
            options.ReportType = ReportType.DataDifferenceReport;
            options.CanIncludeComparisonSettings = true;
            options.IncludeObjects = ReportIncludeObjects.None;
            // Identical objects can be included only when the different, source-only and
            // target-only checks are all on.
            options.CanIncludeIdenticalObjects = (bool)comparisonOptions.GetValue("CheckDifferent") &&
                (bool)comparisonOptions.GetValue("CheckOnlyInSource") &&
                (bool)comparisonOptions.GetValue("CheckOnlyInTarget");
            return options;
        }

        /// <summary>
        /// generates Data Comparison Report
        /// </summary>
        protected override void GenerateComparisonReport()
        {
            if (this.Document != null)
                Tracer.WriteInfoLine("{0} (DataComparisonControl): Generate comparison report.", this.Document.Name);

            var options = CreateComaprisonReportOptions();
            // The options persist under the shell's registry root plus this subpath, in the
            // current user hive.
            const string regPath = @"Dialogs\DataComparisonReportForm";
            var regKey = ServiceManager.Shell.GetRegistryRoot() + regPath;
            RegistryKey key = Registry.CurrentUser.OpenSubKey(regKey);
            options.Load(key);

            // Uses the folder of the stored path, or the path itself when it has no parent, or the
            // user's documents folder when none is stored. For example, "C:\Reports\Old.html"
            // gives "C:\Reports", and the new path becomes "C:\Reports\" plus the document name.
            string folderPath = !string.IsNullOrEmpty(options.FilePath)
                ? Path.GetDirectoryName(options.FilePath) ?? options.FilePath
                : Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            options.FilePath = Path.Combine(folderPath,Document.Name);

            //Fixed bug #43968 - When I generate a data comparison report, it's very hard to setup the options Output format, Output folder
            //changed DataComparisonReportForm form to gather folder and output options from more accessible by user place
            DataComparisonReportForm dataComparisonForm = new DataComparisonReportForm(Container, options, Document, Comparison);
            // Cancelling the dialog returns before any renderer is created or any option is saved.
            if (dataComparisonForm.ShowDialog() != DialogResult.OK)
                return;

            IReportRenderer renderer = CreateRenderer(options);
            try
            {
                // Options are saved only after the report renders without an exception.
                Comparison.ReportBuilder.RenderReport(renderer);                
                // The key is created when it was missing at load, so it can be opened for writing
                // next.
                if (key == null)
                    Registry.CurrentUser.CreateSubKey(regKey);
                options.Save(Registry.CurrentUser.OpenSubKey(regKey, true));
                ServiceManager.Messages.ShowInformation(ServiceManager.MainWindow, CompareSR.ComparisonReportGenerateSuccess);
                if (options.ViewReportAfterGeneration)
                {
                    try
                    {
                        // Opens the generated file with its associated program.
                        Process.Start(renderer.ReportPath);
                    }
                    catch (Exception ex)
                    {
                        Tracer.WriteException(ex);
                        // Failures to open the file are traced. These three kinds are shown as a
                        // warning. Others are thrown on to the outer catch.
                        if (ex is Win32Exception || ex is FileNotFoundException || ex is ObjectDisposedException)
                            ServiceManager.Messages.ShowWarning((IWin32Window)null, ex.Message);
                        else
                            throw;
                    }
                }
            }
            catch (Exception e)
            {
                // File and argument errors become MessageException, which keeps the original error
                // as inner exception.
                if (e is IOException || e is ArgumentException || e is UnauthorizedAccessException)
                    throw new MessageException(e.Message, e);

                throw;
            }
            finally
            {
                // The renderer is disposed in every case when it implements IDisposable.
                var disposable = renderer as IDisposable;
                if (disposable != null)
                    disposable.Dispose();
            }
        }

        /// <summary>
        /// Perpforms actions needed to support target/source swapping.
        /// </summary>
        /// <param name="sourceToTarget">If <c>true</c>, source-to-target direction is set; otherwise target-to-source.</param>
        protected virtual void ChangeDirection(bool sourceToTarget)
        {
            if (this.Document != null)
                Tracer.WriteInfoLine("{0} (DataComparisonControl): Change direction to {1}.", this.Document.Name, sourceToTarget ? "source to target" : "target to source");

            // Callers here pass fDirection, so the comparison's direction follows the control's.
            Comparison.SourceToTargetDirection = fDirection;
            // In target-to-source direction the two one-side columns swap captions.
            mainView.Columns[DataCompareGridView.OnlySourceName].Caption = sourceToTarget ? CompareSR.OnlySource : CompareSR.OnlyTarget;
            mainView.Columns[DataCompareGridView.OnlyTargetName].Caption = sourceToTarget ? CompareSR.OnlyTarget : CompareSR.OnlySource;

            PanelTop.OnDirectionChanged();

            // Without bound data only the captions and the top panel change.
            if (mainView.DataSource == null)
                return;
            // Groups the includable objects by their Source table, filled only in target-to-source
            // direction, to find tables that several objects would write into.
            Dictionary<TableRecords, List<DataComparisonObject>> cachedItemsByObject = new Dictionary<TableRecords, List<DataComparisonObject>>();
            //Suppress RefreshState, until all items will be changed.
            ServiceManager.StatusBar.SetText(SR.ProcessingErrors);
            mainView.BeginUpdate();
            try
            {
                var resultView = (DataView) mainView.DataSource;
                IErrorListService errorListWindow = ServiceManager.GetService<IErrorListService>();
                foreach (DataRow curGridRow in resultView.Table.Rows)
                {
                    var comparisonObject = (DataComparisonObject)curGridRow["Object"];
                    // Only includable objects are grouped, and only in the reverse direction.
                    if (!fDirection && comparisonObject.CanIncludeInScript)
                    {
                        List<DataComparisonObject> list;
                        if (cachedItemsByObject.TryGetValue(comparisonObject.Source, out list))
                        {
                            list.Add(comparisonObject);
                        }
                        else
                        {
                            list = new List<DataComparisonObject>
                                       {
                                           comparisonObject
                                       };
                            cachedItemsByObject[comparisonObject.Source] = list;
                        }
                    }
                    // Each object's direction is updated, then its old errors are removed from the
                    // error list and checked again for the new direction.
                    comparisonObject.Direction = sourceToTarget ? SyncDirection.SourceToTarget : SyncDirection.TargetToSource;
                    if(errorListWindow!=null)
                        errorListWindow.RemoveErrors((error) =>
                        { 
                            var comparisonError = error as ComparisonError;
                            return comparisonError != null && comparisonError.ComparisonObject == comparisonObject;
                        });
                    CompareUtils.CheckDataComparisonColumnsForErrors(Document, comparisonObject, sourceToTarget, Document.Moniker);
                    // New lines in the filter text become spaces so the cell shows it on one line.
                    if (mainView.Columns[DataCompareGridView.FilterName].Visible)
                        curGridRow[DataCompareGridView.FilterName] =
                            CompareUtils.GetFullFilter(comparisonObject, sourceToTarget).Replace(Environment.NewLine, " ");
                }
                foreach(List<DataComparisonObject> cachedItems in cachedItemsByObject.Values)
                {
                    // A source table used by a single object is fine in either direction.
                    if(cachedItems.Count == 1)
                        continue;

                    foreach(DataComparisonObject cachedItem in cachedItems)
                    {
                        // When several objects share one source, each of them is made
                        // non-scriptable and gets an error. For example, source table A mapped to
                        // targets B and C would be written twice in reverse, so both objects are
                        // flagged.
                        cachedItem.CanIncludeInScript = false;
                        cachedItem.ErrorMessage = String.Format(CultureInfo.CurrentCulture,
                                                                CompareSR.OneToManyMappingDirrectionError,
                                                                SytaTorUtils.GetStringResourceByType(
                                                                    cachedItem.Source.ObjectType, false),
                                                                cachedItem.Source.TableName);
                        Document.AddError(ErrorCategory.Error, cachedItem.ErrorMessage, Document.Moniker, cachedItem);
                    }
                }
            }
            finally
            {
                mainView.EndUpdate();
                // The header check states are refreshed after EndUpdate, when the new directions
                // and scriptability are in place.
                mainView.UpdateCheckStates(mainView.Columns[DataCompareGridView.IncludeName]);
                mainView.UpdateCheckStates(mainView.Columns[DataCompareGridView.DifferentName]);
                mainView.UpdateCheckStates(mainView.Columns[DataCompareGridView.OnlySourceName]);
                mainView.UpdateCheckStates(mainView.Columns[DataCompareGridView.OnlyTargetName]);
                ServiceManager.StatusBar.SetText(string.Empty);
            }
            // The error list is shown without taking focus when the document now has errors.
            if (ServiceManager.ErrorList.HasErrors(Document.Moniker))
                ServiceManager.ErrorList.Window.ShowNoActivate();

            // The results control switches direction last, after the grid is settled.
            resultsControl.ChangeDirection(sourceToTarget);
        }

        /// <summary>
        /// A handler for column change
        /// </summary>
        protected override void OnMainViewFocusedColumnChanged(object sender, FocusedColumnChangedEventArgs e)
        {
            // A column change restarts the details timer with a shorter delay than the 300 set in
            // the constructor.
            RestartUpdateTimer(50);

            base.OnMainViewFocusedColumnChanged(sender,e);
        }

        /// <summary>
        /// Register command for Data Comparison
        /// </summary>
        protected override void RegisterCommandHandlers()
        {
            base.RegisterCommandHandlers();

            // The parent filter command registers only an update handler. The items below execute
            // through CmdFilterItem_Execute.
            RegisterCommandHandlers("ComparisonFilter", "DocumentCompare", null, CmdComparisonFilter_Update);

            RegisterCommandHandlers("ComparisonFilterAll", "DocumentCompare", CmdFilterItem_Execute, CmdFilterItem_Update);
            RegisterCommandHandlers("ComparisonFilterDifferent", "DocumentCompare", CmdFilterItem_Execute, CmdFilterItem_Update);
            RegisterCommandHandlers("ComparisonFilterEqual", "DocumentCompare", CmdFilterItem_Execute, CmdFilterItem_Update);
            RegisterCommandHandlers("ComparisonFilterConflict", "DocumentCompare", CmdFilterItem_Execute, CmdFilterItem_Update);
            RegisterCommandHandlers("ComparisonFilterValid", "DocumentCompare", CmdFilterItem_Execute, CmdFilterItem_Update);
            RegisterCommandHandlers("ComparisonFilterInValid", "DocumentCompare", CmdFilterItem_Execute, CmdFilterItem_Update);
            RegisterCommandHandlers("ComparisonFilterSelected", "DocumentCompare", CmdFilterItem_Execute, CmdFilterItem_Update);
            RegisterCommandHandlers("ComparisonFilterUnSelected", "DocumentCompare", CmdFilterItem_Execute, CmdFilterItem_Update);
            RegisterCommandHandlers("ChangeSyncDirection", "DocumentCompare", CmdChangeDirection_Execute, CmdChangeDirection_Update);
            RegisterCommandHandlers("ShowObjectMapping", "DocumentCompare", CmdShowObjectMapping_Execute,
                                    CmdShowObjectMapping_Update);
            RegisterCommandHandlers("LockKeyColumns", "DocumentCompare", fmdLockKeyColumns_Execute,
                                        cmdLockKeyColumns_Update);
            RegisterCommandHandlers("DataCompareResultVisibleColumns", "DocumentCompare", CmdDataCompareResultVisibleColumns_Execute, null);
            RegisterCommandHandlers("DataCompareHideEmptyColumns", "DocumentCompare", cmdHideEmptyColumns_Execute, cmdHideEmptyColumns_Update);
            // All four navigation commands share one handler, and the command name selects the
            // mode.
            RegisterCommandHandlers("NavigateNextDifference", "DocumentCompare", cmdNavigateNextDifference_Execute, null);
            RegisterCommandHandlers("NavigatePreviousDifference", "DocumentCompare", cmdNavigateNextDifference_Execute, null);
            RegisterCommandHandlers("NavigateNextDifferenceInColumn", "DocumentCompare", cmdNavigateNextDifference_Execute, null);
            RegisterCommandHandlers("NavigatePreviousDifferenceInColumn", "DocumentCompare", cmdNavigateNextDifference_Execute, null);
            RegisterCommandHandlers("HideUnmodifiedColumns", "DocumentCompare", cmdHideUnmodifiedColumns_Execute, cmdHideUnmodifiedColumns_Update);
        }

        /// <summary>
        /// Sort when Status column is sorted
        /// </summary>
        /// <param name="e">Event args.</param>
        protected override void OnCustomColumnSort(CustomColumnSortEventArgs e)
        {
            // The status column is sorted by custom order only while it is grouped. statusOrder
            // puts Different before Identical, and text not in the list gets index -1 and sorts
            // before both.
            if (e.Column.FieldName == DataCompareGridView.ColStatus && e.Column.GroupIndex > -1)
            {
                e.Result = statusOrder.IndexOf((string)e.Value1).CompareTo(statusOrder.IndexOf((string)e.Value2));
                e.Handled = true;
            }
            else if (e.SortOrder != ColumnSortOrder.None)
            {
                // Any sorted column other than status is ordered by record counts of the objects,
                // not by the cell values. For example, the conflict column compares the source
                // plus target conflict counts.
                DataComparisonObject comparisonObject1 = (DataComparisonObject)((DataRowView)e.RowObject1).Row["Object"];
                DataComparisonObject comparisonObject2 = (DataComparisonObject)((DataRowView)e.RowObject2).Row["Object"];

                DataComparisonResult result1 = comparisonObject1.ComparisonResult;
                DataComparisonResult result2 = comparisonObject2.ComparisonResult;

                if (e.Column.FieldName == DataCompareGridView.OnlySourceName)
                    comparisonResult = result1.SourceRecordCount.CompareTo(result2.SourceRecordCount);
                else if (e.Column.FieldName == DataCompareGridView.DifferentName)
                    comparisonResult = result1.DifferentRecordCount.CompareTo(result2.DifferentRecordCount);
                else if (e.Column.FieldName == DataCompareGridView.OnlyTargetName)
                    comparisonResult = result1.TargetRecordCount.CompareTo(result2.TargetRecordCount);
                else if (e.Column.FieldName == DataCompareGridView.AllName)
                    comparisonResult = result1.EqualRecordCount.CompareTo(result2.EqualRecordCount);
                else if (e.Column.FieldName == DataCompareGridView.ConflictName)
                    comparisonResult = (result1.ConflictedSourceRecordCount + result1.ConflictedTargetRecordCount).CompareTo(result2.ConflictedSourceRecordCount + result2.ConflictedTargetRecordCount);

                e.Result = comparisonResult;
                e.Handled = true;
            }
        }

        /// <summary>
        /// Creates new ProgressViewPresenter.
        /// </summary>
        protected override IComparisonProgressViewPresenter CreateProgressViewPresenter(ComparisonOperationType operationType)
        {
            // Compare operations use a progress presenter tied to this comparison.
            return new DataComparisonProgressViewPresenter(operationType, this.Comparison);
        }

        protected override IComparisonProgressViewPresenter CreateProgressViewPresenter(SynchronizeType synchronizeType)
        {
            // Synchronize operations use a pop-up presenter tied to the data synchronization.
            return new ComparisonProgressPopUpViewPresenter(synchronizeType, (DataSynchronization) Synchronization);
        }

        /// <summary>
        /// Performs actions needed when comparison direction is changed.
        /// </summary>
        protected virtual void OnDirectionChanged()
        {
            // The flag is flipped first, because ChangeDirection and later syncs read it.
            fDirection = !fDirection;
            ChangeDirection(fDirection);
        }

        /// <summary>
        /// Occurs when user click on Details panel expand/collapse button
        /// </summary>
        protected override void OnExpandCollapseDetails()
        {
            base.OnExpandCollapseDetails();

            // Button visibility is refreshed after expanding, since UpdateDetailsPanelButtons
            // skips a collapsed panel.
            UpdateDetailsPanelButtons();
        }

        private void ShowEditPropertiesDialog(DataComparisonObject comparisonObject)
        {
            if (Document != null)
                Tracer.WriteInfoLine("{0} (DataComparisonControl): Change properties.", this.Document.Name);
            // The wizard works on a new or cloned comparison rather than the current one.
            IWizard wizard = Container.Resolve<IDataComparisonWizard>();
            var dataComparisonWizard = wizard as DataComparisonWizard;
            DataComparisonWizardController controller = dataComparisonWizard.Controller;
            DatabaseComparison oldComparison = Comparison;

            // Without both providers the wizard starts from a new empty comparison.
            if (oldComparison == null || oldComparison.SourceProvider == null || oldComparison.TargetProvider == null)
            {
                controller.DataComparison = Container.Resolve<IDataComparison>() as DataComparison;
            }
            else if (Comparison != null)
            {
                if (oldComparison.SourceProvider != null || oldComparison.TargetProvider != null)
                {
                    // The clone also carries the filter state and hide flag, which are stored on
                    // the comparison.
                    DataComparison clonedComparison = Container.Resolve<IDataComparison>() as DataComparison;
                    Comparison.CopyTo(clonedComparison);
                    clonedComparison.FilterState = Comparison.FilterState;
                    clonedComparison.HideUnmodifiedColumns = Comparison.HideUnmodifiedColumns;
                    controller.DataComparison = clonedComparison;

                    // Runs compare operations if connection was changed.
                    if (!this.ConnectionChanged)
                        controller.CompareOperations = (gridContent.Rows.Count == 0) ? CompareOperationType.All : CompareOperationType.None;

                    // A cancelled comparison that found no objects also asks for the schema to be
                    // described again.
                    if (Comparison.IsCancelRequested)
                    {
                        if (Comparison.Result.ComparisonObjects == null || Comparison.Result.ComparisonObjects.Count == 0)
                            controller.CompareOperations |= CompareOperationType.DescribeSchema;
                    }
                }
            }

            // The wizard gets the synchronization with the current direction, when one exists.
            if (Synchronization != null)
            {
                controller.DataSynchronization = (DataSynchronization)Synchronization;
                controller.DataSynchronization.SourceToTargetDirection = fDirection;
            }
            controller.Document = Document;

            dataComparisonWizard.SetProperty("Caption", CompareSR.DataComparisonWizardChangePropertiesCaption);
            // The focused object, or null, is passed so the wizard can start on it.
            dataComparisonWizard.SetProperty("SelectedObject", comparisonObject);
            
            WizardResult wizardResult = wizard.Execute();

            // The old comparison is disposed when the wizard ran compare operations and was not
            // cancelled.
            if (controller.CompareOperations != CompareOperationType.None && wizardResult.State != WizardResultState.Cancel)
                oldComparison?.Dispose();

            // Cancelling with no rows shows the empty placeholder again.
            if (wizardResult.State == WizardResultState.Cancel && gridContent.Rows.Count == 0)
                ShowEmptyControl(true, false);
        }

        /// <summary>
        /// Gets whether the owner columns are shown in the grid.
        /// </summary>
        protected virtual bool ShowOwnerColumn
        {
            // Derived views can return false to hide both owner columns.
            get { return true; }
        }

        /// <summary>
        /// Updates the result tabs and the order and visibility of the grid columns according to the comparison options.
        /// </summary>
        private void UpdateResultsWindowsTabsVisibility()
        {
            // The four check options decide which result tabs and columns are shown.
            IOptionGroup options = Comparison.Options;
            bool checkOnlyInSource = (bool)options.GetValue("CheckOnlyInSource");
            bool checkDifferent = (bool)options.GetValue("CheckDifferent");
            bool checkOnlyInTarget = (bool)options.GetValue("CheckOnlyInTarget");
            bool checkIdentical = (bool)options.GetValue("CheckIdentical");

            resultsControl.UpdateTabsVisibility(false, checkOnlyInSource, checkDifferent, checkOnlyInTarget, checkIdentical);

            int index = 0;
            mainView.BeginUpdate();
            try
            {
                // Indexes are handed out in order, and a hidden owner column takes -1 without
                // using a number. With owners shown the columns run 0 to 10. Without them
                // SourceObject gets 2 and TargetObject 8.
                mainView.Columns[DataCompareGridView.IncludeName].VisibleIndex = index++;
                mainView.Columns[DataCompareGridView.FilterName].VisibleIndex = index++;
                mainView.Columns["SourceOwner"].VisibleIndex = ShowOwnerColumn ? index++ : -1;
                mainView.Columns["SourceObject"].VisibleIndex = index++;
                mainView.Columns[DataCompareGridView.OnlySourceName].VisibleIndex = index++;
                mainView.Columns[DataCompareGridView.DifferentName].VisibleIndex = index++;
                mainView.Columns[DataCompareGridView.AllName].VisibleIndex = index++;
                mainView.Columns[DataCompareGridView.OnlyTargetName].VisibleIndex = index++;
                mainView.Columns[DataCompareGridView.ConflictName].VisibleIndex = index++;
                mainView.Columns["TargetObject"].VisibleIndex = index++;
                mainView.Columns["TargetOwner"].VisibleIndex = ShowOwnerColumn ? index++ : -1;

                mainView.Columns[DataCompareGridView.DifferentName].Visible = checkDifferent;
                mainView.Columns[DataCompareGridView.OnlySourceName].Visible = checkOnlyInSource;
                mainView.Columns[DataCompareGridView.OnlyTargetName].Visible = checkOnlyInTarget;
                mainView.Columns[DataCompareGridView.AllName].Visible = checkIdentical;
                // The conflict column stays hidden until FillResultsGrid finds conflicts.
                mainView.Columns[DataCompareGridView.ConflictName].Visible = false;
            }
            finally
            {
                mainView.EndUpdate();
            }
        }

        /// <summary>
        /// Column-to-tab mapping, kept as the exact reverse of GetGridColumnName. The include
        /// column opens the All tab and the AllName column opens Equal. Any other name throws.
        /// </summary>
        private static DataComparisonResultTab GetResultTab(string columnName)
        {
            if (columnName == DataCompareGridView.IncludeName)
                return DataComparisonResultTab.All;
            if (columnName == DataCompareGridView.DifferentName)
                return DataComparisonResultTab.Different;
            if (columnName == DataCompareGridView.OnlySourceName)
                return DataComparisonResultTab.Source;
            if (columnName == DataCompareGridView.OnlyTargetName)
                return DataComparisonResultTab.Target;
            if (columnName == DataCompareGridView.AllName)
                return DataComparisonResultTab.Equal;
            if (columnName == DataCompareGridView.ConflictName)
                return DataComparisonResultTab.Conflict;

            throw new NotSupportedException("DataCompareGridViewColumnName " + columnName);
        }

        /// <summary>
        /// Tab-to-column mapping. Any other tab throws NotSupportedException.
        /// </summary>
        private static string GetGridColumnName(DataComparisonResultTab tab)
        {
            switch (tab)
            {
                case DataComparisonResultTab.All:
                    return DataCompareGridView.IncludeName;
                case DataComparisonResultTab.Different:
                    return DataCompareGridView.DifferentName;
                case DataComparisonResultTab.Source:
                    return DataCompareGridView.OnlySourceName;
                case DataComparisonResultTab.Target:
                    return DataCompareGridView.OnlyTargetName;
                case DataComparisonResultTab.Equal:
                    return DataCompareGridView.AllName;
                case DataComparisonResultTab.Conflict:
                    return DataCompareGridView.ConflictName;
                default:
                    throw new NotSupportedException(string.Format("DataComparisonResultTab {0}", tab));
            }
        }

        /// <summary>
        /// Updates the visibility of the details panel buttons according to the results control.
        /// </summary>
        private void UpdateDetailsPanelButtons()
        {
            // A collapsed panel is skipped. OnExpandCollapseDetails calls this method again after
            // expanding.
            if (detailsPanel.Collapsed)
                return;

            detailsPanel.VisibleColumnsButtonVisible = resultsControl.AllowChangeVisibleColumns;
            detailsPanel.KeyColumnsLockedVisible = resultsControl.AllowChangeKeyColumnsLocked;
            detailsPanel.HideUnmodifiedColumnsVisible = resultsControl.AllowChangeHideUnmodifiedColumns;
            detailsPanel.DifferenceNavigatorVisible = resultsControl.AllowShowDifferenceNavigator;
            detailsPanel.HideEmptyColumnsVisible = resultsControl.AllowHideEmptyColumns;
        }


        private void cmdHideEmptyColumns_Update(ICommand command, ref CommandStatus status, object parameter)
        {
            command.Checked = detailsPanel.HideEmptyColumns;
        }

        private void cmdHideUnmodifiedColumns_Update(ICommand command, ref CommandStatus status, object parameter)
        {
            command.Checked = detailsPanel.HideUnmodifiedColumns;
        }

        private void cmdHideEmptyColumns_Execute(ICommand command, ref CommandStatus status, object parameter)
        {
            // The panel holds the state, and the results control is updated from it.
            detailsPanel.HideEmptyColumns = !detailsPanel.HideEmptyColumns;
            resultsControl.HideEmptyColumns = detailsPanel.HideEmptyColumns;
        }

        private void cmdHideUnmodifiedColumns_Execute(ICommand command, ref CommandStatus status, object parameter)
        {
            // The property setter updates the panel, the results control and the comparison. The
            // document is marked modified so the setting is saved.
            HideUnmodifiedColumns = !HideUnmodifiedColumns;

            Document.SetModified(true);
        }

        private void CmdDataCompareResultVisibleColumns_Execute(ICommand command, ref CommandStatus status, object parameter)
        {
            resultsControl.ChangeVisibleColumns();
        }

        private void resultsControl_ResultGridCheckChanged(object sender, DataComparisonResultTab e)
        {
            string gridColumnName = GetGridColumnName(e);

            // Only tabs with check boxes refresh grid check states. The equal and conflict tabs
            // skip to the counting below.
            if (gridColumnName == DataCompareGridView.IncludeName || gridColumnName == DataCompareGridView.OnlySourceName || gridColumnName == DataCompareGridView.OnlyTargetName || gridColumnName == DataCompareGridView.DifferentName)
            {
                GridColumn col = mainView.Columns[gridColumnName];
                mainView.UpdateCheckStates(col);
                mainView.InvalidateColumnHeader(col);

                // A change on a category tab can change the row's include check, so the include
                // column is refreshed as well.
                if (gridColumnName != DataCompareGridView.IncludeName)
                {
                    col = mainView.Columns[DataCompareGridView.IncludeName];
                    mainView.UpdateCheckStates(col);
                    mainView.InvalidateColumnHeader(col);
                }

                mainView.UpdateCurrentRow();
            }
           
            // The record count and the modified flag are updated for every tab.
            UpdateSelectedRowCount();

            Document.SetModified(true);
        }

        /// <summary>
        /// The include column and the three category columns are refreshed against each other after
        /// any single check change.
        /// </summary>
        private void gridView1_CheckChanged(object sender, CheckChangedEventArgs e)
        {
            if (fCheckChangedSuspended)
                return;

            if (e.Column == mainView.Columns[DataCompareGridView.IncludeName])
            {
                mainView.UpdateCheckStates(mainView.Columns[DataCompareGridView.DifferentName]);
                mainView.UpdateCheckStates(mainView.Columns[DataCompareGridView.OnlySourceName]);
                mainView.UpdateCheckStates(mainView.Columns[DataCompareGridView.OnlyTargetName]);
            }
            else
            {
                mainView.UpdateCheckStates(mainView.Columns[DataCompareGridView.IncludeName]);
            }
            resultsControl.UpdateCheckStates();
            UpdateSelectedRowCount();
            // The document is marked modified only when it is not modified already.
            if (!Document.Modified)
                Document.SetModified(true);
        }

        private void gridView1_GroupCheckToggled(object sender, GroupCheckToggledEventArgs e)
        {
            // Cleared before refreshing, so UpdateSelectedRowCount counts again.
            fCheckChangedSuspended = false;

            if (e.Column == mainView.Columns[DataCompareGridView.IncludeName])
            {
                mainView.UpdateCheckStates(mainView.Columns[DataCompareGridView.DifferentName]);
                mainView.UpdateCheckStates(mainView.Columns[DataCompareGridView.OnlySourceName]);
                mainView.UpdateCheckStates(mainView.Columns[DataCompareGridView.OnlyTargetName]);
            }
            else
            {
                mainView.UpdateCheckStates(mainView.Columns[DataCompareGridView.IncludeName]);
            }
            resultsControl.UpdateCheckStates();

            UpdateSelectedRowCount();

            if (!Document.Modified)
                Document.SetModified(true);
        }

        private void gridView1_BeforeGroupCheckToggle(object sender, GroupCheckToggledEventArgs e)
        {
            // Set before the group toggle, so the per-row CheckChanged events it raises do no
            // work.
            fCheckChangedSuspended = true;
        }

        /// <summary>
        /// Double-clicking a source or target name cell runs the object mapping command.
        /// </summary>
        private void gridView1_DoubleClick(object sender, EventArgs e)
        {
            CheckColumnGridView view = ((CheckColumnGridView)sender);
            DXMouseEventArgs me = (DXMouseEventArgs)e;
            GridHitInfo hitInfo = view.CalcHitInfo(me.Location);

            if (hitInfo.InRowCell)
            {
                if (hitInfo.Column.FieldName == DataCompareGridView.SourceObjectName
                    || hitInfo.Column.FieldName == DataCompareGridView.TargetObjectName)
                {
                    InvokeCommand(ServiceManager.Commands.FindCommand("ShowObjectMapping",
                                                                       "DocumentCompare"), sender);
                }
            }
        }

        private void resultsControl_SelectedTabChanged(object sender, DataComparisonResultTab e)
        {
            UpdateDetailsPanelButtons();

            // When the grid's focused column has moved since the last details update, the tab
            // change does not move the column back.
            if (mainView != null && mlastFocusedColumnHandle != mainView.FocusedColumn.ColumnHandle)
                return;

            mainView.FocusedColumn = mainView.Columns[GetGridColumnName(e)];
            // Recorded at once, so the next UpdateDetails sees no column change and does not
            // reselect a tab.
            mlastFocusedColumnHandle = mainView.FocusedColumn.ColumnHandle;
        }

        private void resultsControl_Enter(object sender, EventArgs e)
        {
            // When the results control gets focus, Find starts in it.
            searchHelper.SetCurrentSearchable(resultsControl);
        }

        private void PanelDetails_Enter(object sender, EventArgs e)
        {
            ServiceManager.GetService<IDataViewService>().ActiveLobDataControl = resultsControl;
        }

        private void CmdComparisonFilter_Update(ICommand command, ref CommandStatus status, object parameter)
        {
            command.Visible = true;
            // Enabled only with a valid comparison whose result has at least one successful
            // object.
            command.Enabled = Enabled && IsValidComparison && Comparison.Result != null &&
                              Comparison.Result.SuccessfulObjectsCount > 0;
        }

        private void CmdFilterItem_Execute(ICommand command, ref CommandStatus status, object parameter)
        {
            OnFilterCategoryClick(command);
        }

        private void CmdFilterItem_Update(ICommand command, ref CommandStatus status, object parameter)
        {
            switch (command.Name)
            {
                case "ComparisonFilterAll":
                    command.Checked = this.FilterState == FilterState.None;
                    break;

                case "ComparisonFilterDifferent":
                    command.Checked = (this.FilterState & FilterState.FilterUnselected) > 0;
                    break;

                case "ComparisonFilterEqual":
                    command.Checked = (this.FilterState & FilterState.FilterSelected) > 0;
                    break;

                case "ComparisonFilterSelected":
                    command.Checked = (this.FilterState & FilterState.FilterEditableStatus) > 0;
                    break;

                case "ComparisonFilterUnSelected":
                    command.Checked = (this.FilterState & FilterState.FilterNotEditableStatus) > 0;
                    break;

                case "ComparisonFilterConflict":
                    // The conflict filter is offered only while the conflict column is visible.
                    command.Visible = this.mainView.Columns[DataCompareGridView.ConflictName].Visible;
                    command.Checked = (this.FilterState & FilterState.FilterConflict) > 0;
                    break;

                case "ComparisonFilterValid":
                    // The validity filters are always hidden, but their checked state still
                    // follows FilterState.
                    command.Visible = false;
                    command.Checked = (this.FilterState & FilterState.FilterValidObjects) > 0;
                    break;

                case "ComparisonFilterInValid":
                    command.Visible = false;
                    command.Checked = (this.FilterState & FilterState.FilterInvalidObjects) > 0;
                    break;
            }
            // Every filter item is enabled only while the grid has rows.
            command.Enabled = gridContent.Rows.Count > 0;
        }

        private void CmdChangeDirection_Execute(ICommand command, ref CommandStatus status, object parameter)
        {
            OnDirectionChanged();
        }

        private void CmdChangeDirection_Update(ICommand command, ref CommandStatus status, object parameter)
        {
            command.Visible = true;
            // The chained assignment also enables or disables the direction button on the top
            // panel.
            command.Enabled = PanelTop.ChangeDirectionEnabled = IsValidComparison && mainView.RowCount > 0;
        }

        private void CmdShowObjectMapping_Update(ICommand command, ref CommandStatus status, object parameter)
        {
            command.Visible = true;
            command.Enabled = IsValidComparison;
        }

        private void CmdShowObjectMapping_Execute(ICommand command, ref CommandStatus status, object parameter)
        {
            try
            {
                // The flag stays set for the whole dialog and is cleared in finally even if the
                // dialog throws.
                isChangingProprties = true;

                DataRow focusedRow = mainView.GetFocusedDataRow();
                DataComparisonObject currentSetDatabaseComparisonObject = focusedRow == null ? null : focusedRow["Object"] as DataComparisonObject;
                SaveSelectionStatesOfComparisonObjects();
                // Note: Should be invoked after SaveSelectionStatesOfComparisonObjects
                ShowEditPropertiesDialog(currentSetDatabaseComparisonObject);
            }
            finally
            {
                isChangingProprties = false;
            }
        }

        private void cmdLockKeyColumns_Update(ICommand command, ref CommandStatus status, object parameter)
        {
            command.Checked = detailsPanel.KeyColumnsLocked;
        }

        private void fmdLockKeyColumns_Execute(ICommand command, ref CommandStatus status, object parameter)
        {
            // The panel holds the locked state and passes it on to the results control.
            detailsPanel.KeyColumnsLocked = !detailsPanel.KeyColumnsLocked;
            resultsControl.KeyColumnsLocked = detailsPanel.KeyColumnsLocked;
        }

        private void cmdNavigateNextDifference_Execute(ICommand command, ref CommandStatus status, object parameter)
        {
            // The first argument is true for the whole-record commands and the second for "Next".
            // For example, NavigatePreviousDifferenceInColumn gives false, false.
            resultsControl.NavigateDifference(
                command.Name == "NavigateNextDifference" || command.Name == "NavigatePreviousDifference",
                command.Name == "NavigateNextDifference" || command.Name == "NavigateNextDifferenceInColumn");
        }
        #endregion

        public FindReplaceOperations SupportedOperations
        {
            // Only Find and FindAll are offered. The mark and replace members below return 0 or
            // false.
            get { return FindReplaceOperations.Find | FindReplaceOperations.FindAll; }
        }

        public string Moniker
        {
            // Search results are matched to this document by its moniker.
            get { return this.Document.Moniker; }
        }

        public string DocumentView
        {
            // The comparison document shows this control as its "Compare" view (ComparisonDocument.CreateViewControl).
            get { return "Compare"; }
        }

        public Guid EditorFactoryId
        {
            get { return this.Document.DocumentFactoryId; }
        }

        public string CurrentText
        {
            // The text of whichever target the helper currently points at.
            get { return searchHelper.SearchableTarget.CurrentText; }
        }

        public ITargetSelection TargetSelection
        {
            get { return searchHelper.SearchableTarget as ITargetSelection; }
        }

        public bool Find(IFindReplaceParameters parameters)
        {
            // Searches from the results control when it has focus, otherwise from the grid.
            ISearchable target = resultsControl.Focused ? (ISearchable)resultsControl : grid;
            return searchHelper.Find(target, parameters);
        }

        public bool FindAll(IFindReplaceParameters parameters, ISearchResultSet results)
        {
            return searchHelper.FindAll(parameters, results);
        }

        public bool FindNext()
        {
            return searchHelper.FindNext();
        }

        /// <summary>
        /// Only results wrapped by SearchResults reach here, since the cast expects SearchResult.
        /// </summary>
        public void GoToResult(ISearchResult searchResult)
        {
            DataComparisonObject table = ((SearchResult)searchResult).Table;
            searchResult = ((SearchResult)searchResult).Original;
            // A record of another table than the one shown selects that table first; UpdateDetails
            // goes to the record once the table's records show.
            if (searchResult.Target != grid && table != resultsControl.SelectedComparisonObject)
            {
                // Finds the grid row of the result's table. Rows hidden by the filter have no
                // valid handle and are skipped. If the table has no visible row, navigation stops.
                for (int i = 0; i < gridContent.Rows.Count; i++)
                {
                    int rowHandle = mainView.GetRowHandle(i);
                    if (gridContent.Rows[i]["Object"] != table || !mainView.IsValidRowHandle(rowHandle))
                        continue;
                    pendingResult = searchResult;
                    mainView.ClearSelection();
                    mainView.SelectRow(rowHandle);
                    // When the row already has focus no focus change follows, so UpdateDetails is
                    // called directly to load the table.
                    if (mainView.FocusedRowHandle == rowHandle)
                        UpdateDetails();
                    else
                        mainView.FocusedRowHandle = rowHandle;
                    return;
                }
                return;
            }
            // Navigates only when the result belongs to the same document as its target.
            if (searchResult.Moniker == searchResult.Target.Moniker)
                searchResult.Target.GoToResult(searchResult);
        }

        /// <summary>
        /// Matches are not highlighted or tracked in this view, so these members do nothing.
        /// </summary>
        public void HighlightMatch(TextSpan matchSpan)
        {
        }

        public int MarkAll(IFindReplaceParameters parameters, bool clearPrevious)
        {
            return 0;
        }

        public int ReplaceAll(IFindReplaceParameters parameters, ISearchResultSet results)
        {
            return 0;
        }

        public bool ReplaceCurrent(IFindReplaceParameters parameters)
        {
            return false;
        }

        public void TrackResults(System.Collections.Generic.IList<ISearchResult> results)
        {
        }

        public override int ItemCount
        {
            get
            {
                // The control is its own single search target, with no next target.
                return 1;
            }
        }

        public override ITextSearchProvider NextTarget
        {
            get
            {
                return null;
            }
        }

        public override ITextSearchProvider SearchTarget
        {
            get
            {
                return this;
            }
        }



        // Status group order for services
        static readonly List<string> statusOrder = new List<string> { GlossaryRes.Different, GlossaryRes.Identical};



        /// <summary>
        /// Goes to the Find Results record whose table was selected for it, once that table shows.
        /// </summary>
        private void GoToPendingResult()
        {
            // The result is cleared before it is used, so it is acted on at most once.
            ISearchResult result = pendingResult;
            pendingResult = null;
            if (result != null && result.Moniker == result.Target.Moniker)
                result.Target.GoToResult(result);
        }

        /// <summary>
        /// Wraps a result from the grid or the results control so that it reports this control as
        /// its target, and remembers which table was shown when it was found.
        /// </summary>
        private class SearchResult : ISearchResult
        {
            public SearchResult(ISearchResult original, ISearchable target)
            {
                Original = original;
                Target = target;
                // When the target is this control, this is the table loaded in the results control
                // at the time the result was wrapped.
                Table = (target as DataComparisonControl)?.resultsControl.SelectedComparisonObject;
            }

            public ISearchResult Original { get; private set; }

            /// <summary>
            /// The table whose records were shown when the match was found.
            /// </summary>
            public DataComparisonObject Table { get; private set; }

            public string Description
            {
                get { return this.Original.Description; }
                set { this.Original.Description = value; }
            }

            public string LocationInfo
            {
                get { return this.Original.LocationInfo; }
                set { this.Original.LocationInfo = value; }
            }

            public string MatchTextLine
            {
                get { return this.Original.MatchTextLine; }
                set { this.Original.MatchTextLine = value; }
            }

            public string Moniker
            {
                // The moniker always comes from the target, and setting it does nothing.
                get { return Target.Moniker; }
                set { }
            }

            public string DocumentView
            {
                get { return this.Original.DocumentView; }
            }

            public Guid EditorFactoryId
            {
                get { return this.Original.EditorFactoryId; }
            }


            public SearchResultState State
            {
                get { return this.Original.State; }
                set { this.Original.State = value; }
            }

            public ISearchable Target { get; private set; }

            public string TempFileName
            {
                get { return this.Original.TempFileName; }
                set { this.Original.TempFileName = value; }
            }
        }

        /// <summary>
        /// Collects the results of several targets, wrapping each one in SearchResult with the
        /// control as target.
        /// </summary>
        private class SearchResults : ISearchResultSet
        {
            readonly ISearchable target;
            readonly List<ISearchResult> list = new List<ISearchResult>();

            public SearchResults(ISearchable target)
            {
                this.target = target;
            }

            public ISearchResult this[int index]
            {
                get { return list[index]; }
            }

            public bool Incomplete
            {
                get { return false; }
                // Always complete. Setting the flag throws NotSupportedException.
                set { throw new NotSupportedException(); }
            }

            public int MatchesCount
            {
                get { return list.Count; }
            }

            public void Add(ISearchResult result)
            {
                list.Add(new SearchResult(result, target));
            }

            public void Clear()
            {
                list.Clear();
            }

            public IList<ISearchResult> GetResults(string moniker)
            {
                // The moniker is ignored and every collected result is returned.
                return list;
            }

            public void CopyTo(ISearchResultSet destination)
            {
                foreach (ISearchResult result in list)
                {
                    destination.Add(result);
                }
            }
        }

        /// <summary>
        /// Keeps the current and starting target indexes into Targets. Find and FindNext try the
        /// current target, then move through the others in a cycle until they come back to the one
        /// they started from.
        /// </summary>
        class SearchHelper
        {
            private readonly ISearchable MainTarget;
            private readonly ISearchable[] Targets;
            private IFindReplaceParameters Parameters;
            private  bool delegateFind;
            private int mainTargetIndex = -1;
            private int currentTargetIndex = -1;

            public SearchHelper(ISearchable mainTarget, params ISearchable[] targets)
            {
                MainTarget = mainTarget;
                Targets = targets;
            }

            public ISearchable SearchableTarget
            {
                // An index of -1 becomes 0, and the new value is stored before indexing.
                get { return Targets[currentTargetIndex = currentTargetIndex < 0 ? 0 : currentTargetIndex]; }
            }

            public void SetCurrentSearchable(ISearchable currentTarget)
            {
                // Ignored while a delegated find runs, so focus changes caused by a target's own
                // navigation do not reset the cycle.
                if (!delegateFind)
                    mainTargetIndex = currentTargetIndex = Array.IndexOf(Targets, currentTarget);
            }

            public bool Find(ISearchable target, IFindReplaceParameters parameters)
            {
                Parameters = parameters;

                // The chosen target becomes both the start and the current target.
                SetCurrentSearchable(target);
                return Find(false) || TryNextTarget();
            }

            public bool FindAll(IFindReplaceParameters parameters, ISearchResultSet results)
            {
                // Each target adds into one set, which is then copied into the caller's set. The
                // return value tells whether anything matched.
                SearchResults helpResults = new SearchResults(MainTarget);
                foreach (ISearchable searchable in Targets)
                    searchable.FindAll(parameters, helpResults);

                helpResults.CopyTo(results);

                return helpResults.MatchesCount > 0;
            }

            public bool FindNext()
            {
                // Continues in the current target. When it finds nothing, the next target starts a
                // new search with the stored parameters.
                return Find(true) || TryNextTarget();
            }

            bool Find(bool next)
            {
                // The flag is cleared in finally even when the target's search throws.
                delegateFind = true;
                try
                {
                    return next ? SearchableTarget.FindNext() : SearchableTarget.Find(Parameters);
                }
                finally
                {
                    delegateFind = false;
                }
            }

            bool TryNextTarget()
            {
                // Wraps at the end. With two targets starting at 0, a miss moves to 1, and a miss
                // there wraps to 0, which is the start, so the search returns false.
                if (++currentTargetIndex == Targets.Length)
                    currentTargetIndex = 0;
                if (currentTargetIndex == mainTargetIndex)
                    return false;

                return Find(false) || TryNextTarget();
            }
        }
    }
}
