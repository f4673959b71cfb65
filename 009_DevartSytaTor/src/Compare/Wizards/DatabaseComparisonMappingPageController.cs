using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Devart.Shell;
using Devart.SytaTor.DbObjects;
using Devart.SytaTor.Wizards;

namespace Devart.SytaTor.Compare.Wizards
{
    /// <summary>
    /// Runs a comparison wizard's mapping page: maps the two sides' objects through the comparison when the page is
    /// loaded (or shows the mapping already made), and carries out the page's commands on the comparison's mapping:
    /// refresh (read the sides again), restore (map anew), unmap the selected pairs, all but them, or all invalid
    /// ones. A change of either side makes the next load map anew.
    /// </summary>
    public abstract class DatabaseComparisonMappingPageController<TComparison, TComparisonObject>
        where TComparison : DatabaseComparison
        where TComparisonObject : class, IComparisonObject
    {
        private bool sidesChanged;
        private bool subscribed;

        protected DatabaseComparisonMappingPageController(IIocContainer container)
        {
            Container = container;
        }

        protected IIocContainer Container { get; }

        protected SytaTorWizard ComparisonWizard { get; private set; }

        protected DatabaseComparisonMappingPage Page { get; private set; }

        protected TComparison Comparison { get; private set; }

        protected IMessageService MessageService { get; private set; }

        /// <summary>
        /// Whether the page names the objects with their schemas.
        /// </summary>
        protected virtual bool NeedGenerateObjectsFullName
        {
            get { return false; }
        }

        /// <summary>
        /// What the wizard's document has to do again once the wizard finishes.
        /// </summary>
        protected abstract CompareOperationType CompareOperations { get; set; }

        public virtual void Initialize(SytaTorWizard wizard, DatabaseComparisonMappingPage page, TComparison comparison, IMessageService messageService)
        {
            ComparisonWizard = wizard;
            Page = page;
            Comparison = comparison;
            MessageService = messageService;
            page.Refresh += OnRefresh;
            page.ResetClick += OnReset;
            page.UnMapTablesClick += OnUnmap;
            page.UnMapAllButThisClick += OnUnmapAllButThis;
            page.UnMapAllInvalidClick += OnUnmapAllInvalid;
            page.MapColumns += OnMapColumns;
            page.MapTablesClick += OnMapTables;
            page.GridView.SelectionChanged += OnSelectionChanged;
            SubscribeComparer(true);
        }

        /// <summary>
        /// Shows the mapping: the one already made when the sides are as they were, else a new one. reload maps
        /// anew whatever there is.
        /// </summary>
        public virtual void Load(bool reload)
        {
            Page.ViewObjectsFullName = NeedGenerateObjectsFullName;
            Page.SourceToTarget = Comparison.SourceToTargetDirection;
            if (!reload && !sidesChanged && Comparison.Mapper.MappingDone && Comparison.Mapper.ComparisonObjects != null)
                LoadSavedMapping();
            else
                RunMapping(sidesChanged || reload ? ResetMapType.ReloadObjectDefinition : ResetMapType.None, sidesChanged);
        }

        public virtual void SaveState()
        {
            Page.GridView.PostEditor();
        }

        /// <summary>
        /// Follows (or stops following) the comparison's sides: a side changed means the mapping must be made anew.
        /// </summary>
        public void SubscribeComparer(bool subscribe)
        {
            if (Comparison == null || subscribed == subscribe)
                return;
            subscribed = subscribe;
            if (subscribe)
            {
                Comparison.SourceStorageChanged += OnSidesChanged;
                Comparison.TargetStorageChanged += OnSidesChanged;
            }
            else
            {
                Comparison.SourceStorageChanged -= OnSidesChanged;
                Comparison.TargetStorageChanged -= OnSidesChanged;
            }
        }

        public void Dispose(bool disposing)
        {
            if (!disposing)
                return;
            SubscribeComparer(false);
            if (Page != null)
            {
                Page.Refresh -= OnRefresh;
                Page.ResetClick -= OnReset;
                Page.UnMapTablesClick -= OnUnmap;
                Page.UnMapAllButThisClick -= OnUnmapAllButThis;
                Page.UnMapAllInvalidClick -= OnUnmapAllInvalid;
                Page.MapColumns -= OnMapColumns;
                Page.MapTablesClick -= OnMapTables;
                Page.GridView.SelectionChanged -= OnSelectionChanged;
            }
        }

        protected abstract void Remap(ResetMapType remapType);

        protected abstract void Map(ResetMapType remapType);

        protected abstract CompareOperationType UpdateCompareOperations(IStorageComparison dataComparison, IOptionGroup etalonOptions, IOptionGroup wizardOptions);

        /// <summary>
        /// The pair whose side (source or target) is the given object; null when it has none.
        /// </summary>
        protected abstract IComparisonObject FindMappedObject(IDbTable findObject, bool isSource);

        /// <summary>
        /// Shows the mapping made: its pairs in the grid, the count of objects left without a pair.
        /// </summary>
        protected virtual void OnCompleteMapping(bool describerFailed)
        {
            if (describerFailed)
            {
                Page.FillGrid(null);
                Page.ShowLoadingText(null);
            }
            else
                ShowMapping();
        }

        protected virtual void LoadSavedMapping()
        {
            ShowMapping();
        }

        /// <summary>
        /// Lets the user edit the columns of a pair in the comparison's column mapping dialog; true when they were
        /// changed (OK after an edit). A comparison without such a dialog pairs columns by name: nothing is edited.
        /// </summary>
        protected virtual bool EditColumnMapping(IComparisonObject compareObject)
        {
            using (DatabaseComparisonCustomColumnMappingForm form = CreateCustomColumnMappingForm(Comparison, compareObject, Container))
            {
                if (form == null)
                    return false;
                return form.ShowDialog(Page) == DialogResult.OK && form.Modified;
            }
        }

        /// <summary>
        /// The column mapping dialog of a pair, set up with it; null where the comparison has none.
        /// </summary>
        protected virtual DatabaseComparisonCustomColumnMappingForm CreateCustomColumnMappingForm(TComparison comparison, IComparisonObject compareObject, IIocContainer container)
        {
            return null;
        }

        /// <summary>
        /// Opens the objects mapping dialog (Map Objects..., Custom Query...): the pairs it makes are mapped through
        /// CustomMappingHandler.
        /// </summary>
        protected virtual void ShowObjectMappingForm(ShowObjectMappingFormMode mode)
        {
        }

        /// <summary>
        /// Whether the pair can be compared as it is mapped.
        /// </summary>
        protected virtual bool IsComparisonObjectValid(IComparisonObject comparisonObject)
        {
            return !comparisonObject.Unmapped;
        }

        /// <summary>
        /// The page's buttons as the mapping allows them: refresh and restore while no comparison runs, unmap with a
        /// selection.
        /// </summary>
        protected virtual void UpdateToolbar()
        {
            bool idle = !Comparison.IsRunning;
            Page.EnableToolBarButton(DatabaseComparisonMappingPage.CmdRefresh, idle);
            Page.EnableToolBarButton(DatabaseComparisonMappingPage.CmdRestore, idle && Comparison.Mapper.MappingDone);
            Page.EnableToolBarButton(DatabaseComparisonMappingPage.CmdUnmapTables, idle && Page.GridView.SelectedRowsCount > 0);
            Page.EnableToolBarButton(DatabaseComparisonMappingPage.CmdMapTables, idle && Comparison.Mapper.MappingDone);
            Page.EnableToolBarButton(DatabaseComparisonMappingPage.CmdFilter, idle);
        }

        /// <summary>
        /// Shows the selected row's validity again after its mapping changed.
        /// </summary>
        protected void UpdateValidity()
        {
            IComparisonObject selected = Page.SelectedComparisonObject;
            if (selected != null)
                Page.UpdateValidity(selected);
        }

        /// <summary>
        /// Maps a source table to a target table (the handler a custom mapping dialog calls): the pairs the two had
        /// are split first, then the two are paired.
        /// </summary>
        protected void CustomMappingHandler(IDbTable source, IDbTable target, bool navigate, IComparisonObject comparisonObjectToRemove)
        {
            foreach (IComparisonObject pair in new[] { FindMappedObject(source, true), FindMappedObject(target, false), comparisonObjectToRemove })
            {
                if (pair != null)
                    Comparison.Unmap(pair);
            }
            Comparison.Map(source, target);
            CompareOperations |= CompareOperationType.Map;
            ShowMapping();
        }

        protected T CreateForm<T>()
        {
            return Container.Resolve<T>();
        }

        private void RunMapping(ResetMapType remapType, bool anew)
        {
            sidesChanged = false;
            Page.BeginMapping();
            Cursor cursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            bool failed = false;
            try
            {
                if (anew)
                    Remap(remapType);
                else
                    Map(remapType);
                CompareOperations |= CompareOperationType.Map;
            }
            catch (Exception exception)
            {
                failed = true;
                MessageService.ShowError(Page, exception.Message);
            }
            finally
            {
                Cursor.Current = cursor;
            }
            OnCompleteMapping(failed);
        }

        private void ShowMapping()
        {
            IList<IComparisonObject> objects = Comparison.Mapper.ComparisonObjects;
            Page.FillGrid(objects);
            Page.UpdateFilter();
            Page.DisplayNumberOfUnmappedObjects(objects == null ? 0 : objects.Count(o => o.Unmapped));
            UpdateToolbar();
            Page.UpdateButtons();
        }

        private IEnumerable<IComparisonObject> SelectedObjects()
        {
            foreach (int row in Page.GridView.GetSelectedRows())
            {
                if (Page.GridView.GetDataRow(row)?[DatabaseComparisonMappingPage.ColumnColumns] is IComparisonObject obj)
                    yield return obj;
            }
        }

        private void Unmap(IEnumerable<IComparisonObject> pairs)
        {
            List<IComparisonObject> list = pairs.ToList();
            if (list.Count == 0)
                return;
            foreach (IComparisonObject pair in list)
                Comparison.Unmap(pair);
            CompareOperations |= CompareOperationType.Map;
            ShowMapping();
        }

        private void OnUnmap(object sender, EventArgs e)
        {
            Unmap(SelectedObjects());
        }

        private void OnUnmapAllButThis(object sender, EventArgs e)
        {
            HashSet<IComparisonObject> kept = new HashSet<IComparisonObject>(SelectedObjects());
            Unmap(Comparison.Mapper.ComparisonObjects.Where(o => !o.Unmapped && !kept.Contains(o)));
        }

        private void OnUnmapAllInvalid(object sender, EventArgs e)
        {
            Unmap(Comparison.Mapper.ComparisonObjects.Where(o => !o.Unmapped && !IsComparisonObjectValid(o)));
        }

        private void OnRefresh(object sender, EventArgs e)
        {
            RunMapping(ResetMapType.ReloadObjectDefinition, false);
        }

        private void OnReset(object sender, EventArgs e)
        {
            RunMapping(ResetMapType.ReloadObjectDefinition, true);
        }

        private void OnMapTables(object sender, EventArgs e)
        {
            ShowObjectMappingForm(ShowObjectMappingFormMode.ManuallyMap);
        }

        private void OnMapColumns(object sender, EventArgs e)
        {
            IComparisonObject selected = Page.SelectedComparisonObject;
            if (selected != null && EditColumnMapping(selected))
                UpdateValidity();
        }

        private void OnSelectionChanged(object sender, EventArgs e)
        {
            UpdateToolbar();
        }

        private void OnSidesChanged(object sender, EventArgs e)
        {
            sidesChanged = true;
        }
    }
}
