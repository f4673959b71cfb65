using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using Devart.SytaTor;
using Devart.SytaTor.Compare;
using Devart.SytaTor.SourceControl;
using Devart.SytaTor.VersionControl;
using Devart.Shell;
using Devart.Shell.Common.OptionGroup;
using Devart.Shell.Core.Interfaces.Services.Command;
using Devart.Shell.Drawing;
using Wintellect.PowerCollections;
using Devart.ComponentModel.Extensions;

namespace SourceControlActions
{
    /// <summary>
    /// Backs the source control panel. It runs commit, undo, get-latest and refresh against the
    /// repository, resolves conflicts, and feeds the compare view for the selected row. Checked
    /// rows are remembered in three caches, so a reload keeps the user's selection.
    /// </summary>
    internal class ActivityViewModel : ICommandTarget, IShortcutContextProvider
    {
        public string ShortcutContext => "SourceControl";

        private SourceControlOperations.ActivityView control;
        private List<string> supportedObjectTypes;
        private OperationResult operationResult;
        private SourceControlOperations.ObjectSelection commitCache;
        private SourceControlOperations.ObjectSelection getLatestCache;
        private SourceControlOperations.ObjectSelection conflictCache;
        private SourceControlOperations.SourceControlDocumentController controller;
        /// <summary>
        /// Each of these lists is rebuilt in full by FillItems. The UI binds straight to them
        /// through the BindingList getters.
        /// </summary>
        private Devart.SytaTor.SourceControl.Internal.SuspendableBindingList<SourceControlOperations.CommitChangeItem> commitItems = new Devart.SytaTor.SourceControl.Internal.SuspendableBindingList<SourceControlOperations.CommitChangeItem>();
        private Devart.SytaTor.SourceControl.Internal.SuspendableBindingList<SourceControlOperations.GetLatestChangeItem> getLatestItems = new Devart.SytaTor.SourceControl.Internal.SuspendableBindingList<SourceControlOperations.GetLatestChangeItem>();
        private Devart.SytaTor.SourceControl.Internal.SuspendableBindingList<SourceControlOperations.ConflictChangeItem> conflictItems = new Devart.SytaTor.SourceControl.Internal.SuspendableBindingList<SourceControlOperations.ConflictChangeItem>();
        /// <summary>
        /// Problems can be added from any thread through AddProblem. ResetState replaces the bag rather
        /// than clearing it, so a send in progress keeps a snapshot of the old set.
        /// </summary>
        private ConcurrentBag<ErrorItem> problems = new ConcurrentBag<ErrorItem>();

        public ActivityViewModel(SourceControlOperations.ActivityView control, SourceControlOperations.SourceControlDocumentController controller)
        {
            SetCommitCache(new SourceControlOperations.ObjectSelection());
            SetGetLatestCache(new SourceControlOperations.ObjectSelection());
            SetConflictCache(new SourceControlOperations.ObjectSelection());
            SetController(controller);
            this.control = control;
        }

        public IIocContainer GetIocContainer()
        {
            return GetController().IocContainer;
        }

        /// <summary>
        /// The supported object types are resolved once and then cached. Later changes to the
        /// comparison service are not picked up.
        /// </summary>
        public List<string> GetSupportedObjectTypes()
        {
            if (supportedObjectTypes == null)
            {
                ISchemaComparison comparison = GetIocContainer().Resolve<IComparisonService>().Container.Resolve<ISchemaComparison>();
                supportedObjectTypes = new List<string>(comparison.SupportedObjectTypes);
            }
            return supportedObjectTypes;
        }

        public OperationResult GetOperationResult()
        {
            return operationResult;
        }

        private void SetOperationResult(OperationResult value)
        {
            operationResult = value;
        }

        /// <summary>
        /// This becomes true once a problem is recorded and stays true until the next refresh
        /// resets the bag.
        /// </summary>
        public bool HasProblems()
        {
            return problems.Count > 0;
        }

        public BindingList<SourceControlOperations.CommitChangeItem> GetCommitItems()
        {
            return commitItems;
        }

        public BindingList<SourceControlOperations.GetLatestChangeItem> GetGetLatestItems()
        {
            return getLatestItems;
        }

        public BindingList<SourceControlOperations.ConflictChangeItem> GetConflictItems()
        {
            return conflictItems;
        }

        public SourceControlOperations.ObjectSelection GetCommitCache()
        {
            return commitCache;
        }

        private void SetCommitCache(SourceControlOperations.ObjectSelection value)
        {
            commitCache = value;
        }

        public SourceControlOperations.ObjectSelection GetGetLatestCache()
        {
            return getLatestCache;
        }

        private void SetGetLatestCache(SourceControlOperations.ObjectSelection value)
        {
            getLatestCache = value;
        }

        public SourceControlOperations.ObjectSelection GetConflictCache()
        {
            return conflictCache;
        }

        private void SetConflictCache(SourceControlOperations.ObjectSelection value)
        {
            conflictCache = value;
        }

        private SourceControlOperations.SourceControlDocumentController GetController()
        {
            return controller;
        }

        private void SetController(SourceControlOperations.SourceControlDocumentController value)
        {
            controller = value;
        }

        /// <summary>
        /// This is the commit flow. It validates the license, requires a comment when the
        /// repository supports one, and collects dependencies. Dependencies the user did not check
        /// must be confirmed before anything is committed.
        /// </summary>
        internal async Task CommitAsync()
        {
            ILicenseInfo licenseInfo = Devart.Shell.ServiceManager.Shell.ProductInfo as ILicenseInfo;
            if (licenseInfo != null)
            {
                licenseInfo.ValidateLicense(true);
            }
            // The missing-comment check runs before the checked-items check. An empty comment
            // therefore wins even when nothing is checked, and focus moves to the comment box.
            if (VersionControlUtils.IsCommentSupported(GetController().Document.Link.RepositoryInfo.VersionControl) && string.IsNullOrEmpty(control.GetComment()))
            {
                control.FocusComment();
                Devart.Shell.ServiceManager.Messages.ShowWarning(Devart.Shell.ServiceManager.MainWindow, SourceControlSR.PleaseEnterComment);
            }
            else
            {
                // This query is lazy. It is enumerated again on each use, so it always reflects
                // the Checked flags at that moment, including any set by ConfirmDependencies.
                IEnumerable<SourceControlOperations.CommitChangeItem> checkedItems = commitItems.Where((SourceControlOperations.CommitChangeItem o) => o.Checked);
                IEnumerable<ComparisonObjectTreeNode> objects = checkedItems.Select((SourceControlOperations.CommitChangeItem o) => o.Item);
                if (!objects.Any())
                {
                    Devart.Shell.ServiceManager.Messages.ShowWarning(Devart.Shell.ServiceManager.MainWindow, SourceControlSR.NoObjectsMarkedForCommit);
                }
                else
                {
                    // Stale errors from the last operation are cleared, and the panel is disabled,
                    // before the await. This stops a second operation from starting while this one
                    // runs.
                    Devart.Shell.ServiceManager.ErrorList.RemoveErrors(GetController().SourceControl.GetErrorProvider());
                    control.SetOperationButtonsEnabled(false);
                    GetController().BeginOperation(false);
                    WriteOutput(SourceControlOperations.SourceControlOperation.Commit, true, null);
                    Exception exc = null;
                    try
                    {
                        ICollection<ISchemaComparisonObject> dependencies;
                        try
                        {
                            dependencies = await GetController().SourceControl.GetDependenciesAsync(objects, SourceControlOperations.SourceControlOperation.Commit);
                        }
                        finally
                        {
                            GetController().EndOperation();
                        }
                        // Cancelling the dialog is reported as OperationCanceledException.
                        // UpdateOperationResult and WriteOutput then record it as Canceled rather
                        // than Failed.
                        if (!ConfirmDependencies(dependencies, commitItems, GetController().SourceControl.GetTableDependencies(GetController().Document.GetNewObjectDependencies())))
                        {
                            throw new OperationCanceledException();
                        }
                        GetController().BeginOperation(true);
                        // Dependencies confirmed by the dialog were checked by AddChecked. Because
                        // objects is lazy, they are included in this commit even though no
                        // additional list is passed.
                        await GetController().SourceControl.CommitAsync(objects, control.GetComment());
                    }
                    catch (Exception exc1)
                    {
                        exc = exc1;
                    }
                    // The panel may have been closed while awaiting. All UI updates are skipped
                    // then, but the operation itself has already run.
                    if (!control.IsDisposed)
                    {
                        UpdateOperationResult(exc);
                        if (exc == null)
                        {
                            // On success the comment is cleared. On failure the lists are refilled
                            // so they show the real state of the repository.
                            control.SetComment(string.Empty);
                            control.BindAssociateTask();
                        }
                        else
                        {
                            FillItems();
                        }
                        WriteOutput(SourceControlOperations.SourceControlOperation.Commit, false, exc);
                        if (exc != null)
                        {
                            // The panel is re-enabled only on failure or cancel. After a success
                            // it stays disabled; the refresh path enables it again.
                            control.SetOperationButtonsEnabled(true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This undoes local changes for the checked commit rows. It asks for confirmation first,
        /// because local edits are discarded.
        /// </summary>
        internal async Task UndoAsync()
        {
            IEnumerable<SourceControlOperations.CommitChangeItem> checkedItems = commitItems.Where((SourceControlOperations.CommitChangeItem o) => o.Checked);
            IEnumerable<ComparisonObjectTreeNode> objects = checkedItems.Select((SourceControlOperations.CommitChangeItem o) => o.Item);
            if (!objects.Any())
            {
                Devart.Shell.ServiceManager.Messages.ShowWarning(Devart.Shell.ServiceManager.MainWindow, SourceControlSR.NoObjectsMarkedForUndo);
            }
            else
            {
                // A result of 0 means Yes. Anything else, including closing the dialog, aborts
                // with no side effects.
                if (Devart.Shell.ServiceManager.Messages.ShowMessage((IWin32Window)null, SourceControlSR.SourceControlUndoWarning, (string)null, new string[] { GlossaryRes.YesButton, GlossaryRes.NoButton }, 0, 1, MessageIcon.Warning) != 0)
                {
                    return;
                }
                Devart.Shell.ServiceManager.ErrorList.RemoveErrors(GetController().SourceControl.GetErrorProvider());
                control.SetOperationButtonsEnabled(false);
                GetController().BeginOperation(false);
                WriteOutput(SourceControlOperations.SourceControlOperation.Undo, true, null);
                Exception exc = null;
                try
                {
                    ICollection<ISchemaComparisonObject> dependencies;
                    try
                    {
                        dependencies = await GetController().SourceControl.GetDependenciesAsync(objects, SourceControlOperations.SourceControlOperation.Undo);
                    }
                    finally
                    {
                        GetController().EndOperation();
                    }
                    List<ComparisonObjectTreeNode> additionalObjects = new List<ComparisonObjectTreeNode>();
                    // The relation map falls back from NkD to jkR when NkD is null. Dependencies
                    // that are not in the list are returned through additionalObjects and undone
                    // as well.
                    if (!ConfirmDependencies(dependencies, commitItems, GetController().SourceControl.GetTableDependencies(GetController().Document.GetDeletedObjectDependencies() ?? GetController().Document.GetModifiedObjectDependencies()), additionalObjects))
                    {
                        throw new OperationCanceledException();
                    }
                    GetController().BeginOperation(true);
                    await GetController().SourceControl.UndoAsync(objects.Concat(additionalObjects));
                }
                catch (Exception exc1)
                {
                    exc = exc1;
                }
                if (!control.IsDisposed)
                {
                    UpdateOperationResult(exc);
                    WriteOutput(SourceControlOperations.SourceControlOperation.Undo, false, exc);
                    // Only schema objects are refreshed in the database explorer, and only when an
                    // explorer manager is registered.
                    if ((exc == null) && (GetIocContainer().IsRegistered<IDbExplorerManager>()))
                    {
                        GetIocContainer().Resolve<IDbExplorerManager>().RefreshNodes(GetController().Document.Link.GetDataConnectionSupport(), objects.Where(((ComparisonObjectTreeNode item) => item.GetComparisonObjectType() == ComparisonObjectType.Schema)).Select(((ComparisonObjectTreeNode item) => (item.Source ?? item.Target))));
                    }
                    if (exc != null)
                    {
                        control.SetOperationButtonsEnabled(true);
                    }
                }
            }
        }

        /// <summary>
        /// This is the get-latest flow. It overwrites database objects with the repository
        /// versions, along with any dependencies the user confirms.
        /// </summary>
        internal async Task GetLatestAsync()
        {
            ILicenseInfo licenseInfo = Devart.Shell.ServiceManager.Shell.ProductInfo as ILicenseInfo;
            if (licenseInfo != null)
            {
                licenseInfo.ValidateLicense(true);
            }
            IEnumerable<SourceControlOperations.GetLatestChangeItem> checkedItems = getLatestItems.Where((SourceControlOperations.GetLatestChangeItem o) => o.Checked);
            IEnumerable<ComparisonObjectTreeNode> objects = checkedItems.Select((SourceControlOperations.GetLatestChangeItem o) => o.Item);
            if (!objects.Any())
            {
                Devart.Shell.ServiceManager.Messages.ShowWarning(Devart.Shell.ServiceManager.MainWindow, SourceControlSR.NoObjectsMarkedForGetLatest);
            }
            else
            {
                // A table can lose data when it is rebuilt from the repository. When any checked
                // schema object is a table, an OK/Cancel warning is shown, and 1 (Cancel) aborts.
                bool hasTables = objects.Any((ComparisonObjectTreeNode item) => item.GetComparisonObjectType() == ComparisonObjectType.Schema && item.Target != null && item.Target.ObjectType == "Table");
                if (hasTables)
                {
                    if (Devart.Shell.ServiceManager.Messages.ShowMessage(Devart.Shell.ServiceManager.MainWindow, SourceControlSR.WarningOperationCanCauseLossOfData, string.Empty, new string[] { GlossaryRes.OkButton, GlossaryRes.CancelButton }, 0, 1, MessageIcon.Warning) == 1)
                    {
                        return;
                    }
                }
                Devart.Shell.ServiceManager.ErrorList.RemoveErrors(GetController().SourceControl.GetErrorProvider());
                control.SetOperationButtonsEnabled(false);
                GetController().BeginOperation(false);
                WriteOutput(SourceControlOperations.SourceControlOperation.GetLatest, true, null);
                Exception exc = null;
                try
                {
                    ICollection<ISchemaComparisonObject> dependencies;
                    try
                    {
                        dependencies = await GetController().SourceControl.GetDependenciesAsync(objects, SourceControlOperations.SourceControlOperation.GetLatest);
                    }
                    finally
                    {
                        GetController().EndOperation();
                    }
                    List<ComparisonObjectTreeNode> additionalObjects = new List<ComparisonObjectTreeNode>();
                    if (!ConfirmDependencies(dependencies, getLatestItems, GetController().SourceControl.GetTableDependencies(GetController().Document.GetModifiedObjectDependencies()), additionalObjects))
                    {
                        throw new OperationCanceledException();
                    }
                    GetController().BeginOperation(true);
                    await GetController().SourceControl.GetLatestAsync(objects.Concat(additionalObjects));
                }
                catch (Exception exc1)
                {
                    exc = exc1;
                }
                // Unlike commit and undo, this path does not call UpdateOperationResult. GetOperationResult still
                // returns the previous operation's result afterwards.
                if (!control.IsDisposed)
                {
                    WriteOutput(SourceControlOperations.SourceControlOperation.GetLatest, false, exc);
                    if ((exc == null) && (GetIocContainer().IsRegistered<IDbExplorerManager>()))
                    {
                        GetIocContainer().Resolve<IDbExplorerManager>().RefreshNodes(GetController().Document.Link.GetDataConnectionSupport(), objects.Where(((ComparisonObjectTreeNode item) => item.GetComparisonObjectType() == ComparisonObjectType.Schema)).Select(((ComparisonObjectTreeNode item) => (item.Source ?? item.Target))));
                    }
                    if (exc != null)
                    {
                        control.SetOperationButtonsEnabled(true);
                        FillItems();
                    }
                }
            }
        }

        internal void SetCommitItemsChecked(bool value)
        {
            foreach (SourceControlOperations.CommitChangeItem item in commitItems)
            {
                item.Checked = value;
            }
        }
        internal void SetGetLatestItemsChecked(bool value)
        {
            foreach (SourceControlOperations.GetLatestChangeItem item in getLatestItems)
            {
                item.Checked = value;
            }
        }
        internal void SetConflictItemsChecked(bool value)
        {
            foreach (SourceControlOperations.ConflictChangeItem item in conflictItems)
            {
                item.Checked = value;
            }
        }
        /// <summary>
        /// Applies AddObjects to the checked conflict rows. Checked state is saved before refilling, so
        /// rows that remain keep their check marks.
        /// </summary>
        internal void TakeMine()
        {
            IEnumerable<ComparisonObjectTreeNode> objects = conflictItems.Where(o => o.Checked).Select(o => o.Item);
            if (!objects.Any())
            {
                Devart.Shell.ServiceManager.Messages.ShowWarning(Devart.Shell.ServiceManager.MainWindow, SourceControlSR.NoObjectsMarkedForConflict);
                return;
            }
            GetController().SourceControl.AddObjects(objects);
            SaveCheckedItems();
            FillItems();
        }
        internal void TakeTheirs()
        {
            IEnumerable<ComparisonObjectTreeNode> objects = conflictItems.Where(o => o.Checked).Select(o => o.Item);
            if (!objects.Any())
            {
                Devart.Shell.ServiceManager.Messages.ShowWarning(Devart.Shell.ServiceManager.MainWindow, SourceControlSR.NoObjectsMarkedForConflict);
                return;
            }
            GetController().SourceControl.RemoveObjects(objects);
            SaveCheckedItems();
            FillItems();
        }
        /// <summary>
        /// This is a full refresh. Checked state is saved and problems are reset before the status
        /// reload, and the lists are rebuilt from the result even when the reload fails.
        /// </summary>
        internal async Task RefreshAsync()
        {
            control.SetOperationButtonsEnabled(false);
            GetController().BeginOperation(false);
            ResetState();
            WriteOutput(SourceControlOperations.SourceControlOperation.Refresh, true, null);
            Devart.Shell.ServiceManager.ErrorList.RemoveErrors(GetController().SourceControl.GetErrorProvider());
            Exception exc = null;
            try
            {
                await GetController().SourceControl.RefreshAsync();
            }
            catch (Exception exc1)
            {
                exc = exc1;
            }
            if (!control.IsDisposed)
            {
                UpdateOperationResult(exc);
                // EndOperation runs here only when the panel is still alive, and after the await instead of
                // in a finally block.
                GetController().EndOperation();
                ReloadItems();
                WriteOutput(SourceControlOperations.SourceControlOperation.Refresh, false, exc);
                control.SetOperationButtonsEnabled(true);
            }
        }
        /// <summary>
        /// Shows the compare view for the row at index. A negative index means no selection and
        /// clears the view. Rows that are not SourceControlOperations.IChangeItem are ignored.
        /// </summary>
        internal void ShowComparison(IList items, int index)
        {
            if (index < 0)
            {
                ClearComparison();
                return;
            }
            SourceControlOperations.IChangeItem item = items[index] as SourceControlOperations.IChangeItem;
            if (item == null)
            {
                return;
            }
            // The image numbers are resource indices, and 2711/2712 are the conflict images for
            // each side. In get-latest rows the repository is the source, so the sides and the
            // one-sided arrows 1818/1819 are swapped to keep the view oriented the same way as the
            // commit rows.
            int equalityImage = GetEqualityImage(item.Item.State);
            (int ImageIndex, string Caption) source = GetObjectImageAndCaption(item.Item.Source, item.ChangeType, 2711);
            (int ImageIndex, string Caption) target = GetObjectImageAndCaption(item.Item.Target, item.ChangeType, 2712);
            if (item is SourceControlOperations.GetLatestChangeItem)
            {
                (int ImageIndex, string Caption) swap = source;
                source = target;
                target = swap;
                if (equalityImage == 1819)
                {
                    equalityImage = 1818;
                }
                else if (equalityImage == 1818)
                {
                    equalityImage = 1819;
                }
            }
            control.GetCompareHost().TargetImageIndex = target.ImageIndex;
            control.GetCompareHost().SourceImageIndex = source.ImageIndex;
            control.GetCompareHost().SourceCaption = source.Caption;
            control.GetCompareHost().TargetCaption = target.Caption;
            control.GetCompareHost().EqualityImage = new ImageDescriptor(equalityImage);
            if (item.Item.GetComparisonObjectType() == ComparisonObjectType.Schema)
            {
                // Differences are highlighted when the states differ or when either side has an
                // image. A missing side yields -1.
                bool showDifferences = item.Item.State == SourceControlComparisonState.Different || source.ImageIndex >= 0 || target.ImageIndex >= 0;
                ShowSchemaComparison(item, showDifferences);
                return;
            }
            // Data rows with no data comparison object switch to a placeholder mode with empty
            // captions.
            if (((Devart.SytaTor.SourceControl.Databases.DbObjectComparisonTableDataModel)item.Item).ComparisonObject == null)
            {
                control.GetCompareHost().Mode = VersionControlCompareMode.DataCompareLibraryMissing;
                control.GetCompareHost().SourceCaption = (control.GetCompareHost().TargetCaption = string.Empty);
                return;
            }
            ShowDataComparison(item);
        }
        private void ClearComparison()
        {
            control.GetCompareHost().SourceCaption = (control.GetCompareHost().TargetCaption = string.Empty);
            control.GetCompareHost().EqualityImage = null;
            control.GetCompareHost().SourceImageIndex = (control.GetCompareHost().TargetImageIndex = -1);
            control.GetCompareHost().SetShowDifferences(false);
            control.GetCompareHost().SetTexts(string.Empty, string.Empty, null);
        }
        private static int GetEqualityImage(SourceControlComparisonState state)
        {
            switch (state)
            {
                case SourceControlComparisonState.InSource:
                    return 1819;
                case SourceControlComparisonState.InTarget:
                    return 1818;
                case SourceControlComparisonState.Equal:
                    return 1814;
                case SourceControlComparisonState.Different:
                    return 1815;
                default:
                    return -1;
            }
        }
        private static (int ImageIndex, string Caption) GetObjectImageAndCaption(IDbObject dbObject, string changeType, int conflictImage)
        {
            if (dbObject == null || dbObject.ObjectType == "NullDataDbTable")
            {
                return new ValueTuple<int, string>(-1, CompareSR.ObjectDoesNotExist);
            }
            int image = (changeType == SourceControlSR.ChangeTypeConflictDisplayText) ? conflictImage : SytaTorUtils.GetImageByType(dbObject.ObjectType);
            return new ValueTuple<int, string>(ServiceManager.Images.GetImageIndex(image), dbObject.FullName);
        }
        /// <summary>
        /// Show-differences is switched off before new texts are set and switched on only after
        /// them. This way no diff is computed across a mix of old and new text.
        /// </summary>
        private void ShowSchemaComparison(SourceControlOperations.IChangeItem item, bool showDifferences)
        {
            GetDdlTexts(item.Item, out var sourceText, out var targetText, item is SourceControlOperations.GetLatestChangeItem);
            if (!showDifferences)
            {
                control.GetCompareHost().SetShowDifferences(false);
            }
            control.GetCompareHost().Mode = VersionControlCompareMode.SchemaCompare;
            control.GetCompareHost().SetTexts(sourceText, targetText, GetController().Document.Options.SchemaComparisonOptions);
            if (showDifferences)
            {
                control.GetCompareHost().SetShowDifferences(true);
            }
        }
        /// <summary>
        /// Commit rows sync toward the target and get-latest rows toward the source. Conflict rows
        /// have no direction and use neutral captions.
        /// </summary>
        private void ShowDataComparison(SourceControlOperations.IChangeItem item)
        {
            CompareHostControl.UpdateDataCompareParams updateDataCompareParams = new CompareHostControl.UpdateDataCompareParams
            {
                ComparisonObject = ((Devart.SytaTor.SourceControl.Databases.DbObjectComparisonTableDataModel)item.Item).ComparisonObject,
                SourceCaption = VersionControlSR.DataCompareAddedHeader,
                DifferentCaption = VersionControlSR.DataCompareChangedHeader,
                TargetCaption = VersionControlSR.DataCompareRemovedHeader,
                EqualCaption = VersionControlSR.DataCompareEqualHeader
            };
            if (item is SourceControlOperations.CommitChangeItem)
            {
                updateDataCompareParams.SynchronizationDirection = CompareHostControl.UpdateDataCompareParams.Direction.ToTarget;
            }
            else if (item is SourceControlOperations.GetLatestChangeItem)
            {
                updateDataCompareParams.SynchronizationDirection = CompareHostControl.UpdateDataCompareParams.Direction.ToSource;
            }
            else
            {
                updateDataCompareParams.SourceCaption = VersionControlSR.DataCompareSourceHeader;
                updateDataCompareParams.DifferentCaption = VersionControlSR.DataCompareDifferentHeader;
                updateDataCompareParams.TargetCaption = VersionControlSR.DataCompareTargetHeader;
            }
            control.GetCompareHost().UpdateDataCompare(updateDataCompareParams);
        }
        /// <summary>
        /// This is async void, called from command handlers. Exceptions from RefreshAsync are not seen by
        /// the caller. The cache is unlocked (IsLocked false) while it is updated, then locked again
        /// before the refresh.
        /// </summary>
        private async void SelectObjectsAndRefresh(SourceControlOperations.ObjectSelection targetCache, IEnumerable<IDbObject> dbObjects)
        {
            // A Database object in the selection is passed to gnE, presumably so the whole
            // database counts as selected.
            bool hasDatabase = dbObjects.Any((IDbObject dbObject) => dbObject.ObjectType == "Database");
            targetCache.IsLocked = false;
            targetCache.Clear();
            targetCache.SelectAll = hasDatabase;
            foreach (IDbObject selected in dbObjects)
            {
                targetCache.Add(selected);
            }
            targetCache.IsLocked = true;
            // When an operation is already running (JmL), only the selection is stored, and the
            // next refresh applies it.
            if (!GetController().IsBusy)
            {
                await RefreshAsync();
            }
        }
        private void ReloadItems()
        {
            FillItems();
            control.EndReload();
        }
        private void ResetState()
        {
            SaveCheckedItems();
            control.BeginReload();
            problems = new ConcurrentBag<ErrorItem>();
        }
        /// <summary>
        /// Replaces each cache with the rows checked at this moment. Unchecked rows are forgotten,
        /// not kept from earlier saves.
        /// </summary>
        private void SaveCheckedItems()
        {
            GetCommitCache().Clear();
            foreach (SourceControlOperations.CommitChangeItem item in commitItems)
            {
                if (item.Checked)
                {
                    GetCommitCache().Add(item);
                }
            }
            GetGetLatestCache().Clear();
            foreach (SourceControlOperations.GetLatestChangeItem item in getLatestItems)
            {
                if (item.Checked)
                {
                    GetGetLatestCache().Add(item);
                }
            }
            GetConflictCache().Clear();
            foreach (SourceControlOperations.ConflictChangeItem item in conflictItems)
            {
                if (item.Checked)
                {
                    GetConflictCache().Add(item);
                }
            }
        }
        /// <summary>
        /// Rebuilds all three lists from the controller state. BeginUpdate/EndUpdate bracket each rebuild and are
        /// paired in finally blocks, so notifications resume even when filling throws. The order
        /// inside each block is: clear, add, link static data, restore checks, sort.
        /// </summary>
        private void FillItems()
        {
            using (ISchemaComparison comparison = Devart.Shell.ServiceManager.GetContainer(GetController().Document.Link.ConnectionModel.Provider).Resolve<IComparisonService>().Container.Resolve<ISchemaComparison>())
            {
                ObjectTypeOrderComparer comparer = new ObjectTypeOrderComparer(new List<string>(comparison.SupportedObjectTypes));
                commitItems.BeginUpdate();
                try
                {
                    commitItems.Clear();
                    this.GetController().Document.GetNewObjects().ForEach(new Action<ComparisonObjectTreeNode>(this.AddCommitItem));
                    this.LinkStaticDataItems(commitItems);
                    foreach (SourceControlOperations.CommitChangeItem item in commitItems)
                    {
                        if (GetCommitCache().Contains(item))
                        {
                            item.Checked = true;
                        }
                    }
                    Algorithms.SortInPlace(commitItems, comparer);
                }
                finally
                {
                    commitItems.EndUpdate();
                }
                getLatestItems.BeginUpdate();
                try
                {
                    getLatestItems.Clear();
                    GetController().Document.GetModifiedObjects().ForEach(AddGetLatestItem);
                    LinkStaticDataItems(getLatestItems);
                    foreach (SourceControlOperations.GetLatestChangeItem item in getLatestItems)
                    {
                        if (GetGetLatestCache().Contains(item))
                        {
                            item.Checked = true;
                        }
                    }
                    Algorithms.SortInPlace(getLatestItems, comparer);
                }
                finally
                {
                    getLatestItems.EndUpdate();
                }
                conflictItems.BeginUpdate();
                try
                {
                    conflictItems.Clear();
                    GetController().Document.GetDeletedObjects().ForEach(AddConflictItem);
                    LinkStaticDataItems(conflictItems);
                    foreach (SourceControlOperations.ConflictChangeItem item in conflictItems)
                    {
                        if (GetConflictCache().Contains(item))
                        {
                            item.Checked = true;
                        }
                    }
                    Algorithms.SortInPlace(conflictItems, comparer);
                }
                finally
                {
                    conflictItems.EndUpdate();
                }
            }
        }
        /// <summary>
        /// Rows that share a full name are paired only when one of them is StaticData, so a table's
        /// schema row and its static-data row travel together. Only the first two rows of a group
        /// are linked; a third is ignored.
        /// </summary>
        private void LinkStaticDataItems(IEnumerable<SourceControlOperations.IChangeItem> items)
        {
            foreach (IGrouping<string, SourceControlOperations.IChangeItem> group in items.ToLookup((SourceControlOperations.IChangeItem item) => (item.Item.Source ?? item.Item.Target).FullName))
            {
                if (group.Count() < 2)
                {
                    continue;
                }
                SourceControlOperations.IChangeItem first = group.ElementAt(0);
                SourceControlOperations.IChangeItem second = group.ElementAt(1);
                if (first.Type == "StaticData" || second.Type == "StaticData")
                {
                    first.Parent = second;
                    second.Parent = first;
                }
            }
        }
        internal void ShowHistory(List<SourceControlOperations.IChangeItem> items)
        {
            KeyValuePair<IDatabaseToVersionControlLink, List<IDbObject>> parameter = new KeyValuePair<IDatabaseToVersionControlLink, List<IDbObject>>(GetController().Document.Link, items.Select((SourceControlOperations.IChangeItem item) => item.Item.Source ?? item.Item.Target).ToList());
            ServiceManager.Commands.InvokeCommand("ChangesHistory", "SourceControl", parameter);
        }
        internal void ShowOptions()
        {
            GetController().ShowOptions();
        }
        internal void AddProblem(ErrorItem problem)
        {
            problems.Add(problem);
        }
        internal void SendProblems()
        {
            Devart.Shell.ServiceManager.Events.GetEvent<SendFeedbackEvent>().Publish(CreateFeedbackArgs(problems));
        }
        /// <summary>
        /// Builds the feedback text and attachments. The stored:fragment marker turns the fragment
        /// into a text attachment and uses its generated path. Other files are attached once,
        /// compared case-insensitively. On failure the attachments already created are disposed
        /// before rethrowing.
        /// </summary>
        private static SendFeedbackEventArgs CreateFeedbackArgs(IEnumerable<ErrorItem> problemList)
        {
            StringBuilder text = new StringBuilder();
            Attachments attachments = new Attachments();
            try
            {
                foreach (ErrorItem problem in problemList)
                {
                    string path = problem.Location;
                    if (problem.Location == "stored:fragment")
                    {
                        attachments.AddText(problem.Fragment);
                        path = attachments.Last().FilePath;
                    }
                    else if (!attachments.Any((Attachment attachment) => attachment.FilePath.Equals(problem.Location, StringComparison.OrdinalIgnoreCase)))
                    {
                        attachments.AddFile(problem.Location);
                    }
                    if (text.Length > 0)
                    {
                        text.AppendLine();
                        text.AppendLine();
                    }
                    text.AppendLine(problem.Description);
                    // Each entry ends with the path and the start X and Y of the span. For
                    // example, a span starting at 12,3 in "a.sql" gives "a.sql (12, 3)". Entries
                    // are separated by a blank line.
                    text.Append(string.Format("{0} ({1}, {2})", path, problem.Span.Start.X, problem.Span.Start.Y));
                }
            }
            catch
            {
                attachments.Dispose();
                throw;
            }
            return new SendFeedbackEventArgs(text.ToString(), attachments);
        }
        private string GetDdlText(ComparisonObjectTreeNode item, bool source)
        {
            IOptionGroup schemaComparisonOptions = GetController().Document.Options.SchemaComparisonOptions;
            // Delimiters are turned off only for this DDL render. The memento is disposed on every
            // return.
            using (OptionGroupMemento memento = new OptionGroupMemento(schemaComparisonOptions))
            {
                memento.SetValue("UseDelimiter", false);
                if (!source)
                {
                    return item.Target.GetDdlText(schemaComparisonOptions);
                }
                return item.Source.GetDdlText(schemaComparisonOptions);
            }
        }

        private void GetDdlTexts(ComparisonObjectTreeNode item, out string sourceText, out string targetText, bool swap)
        {
            sourceText = ((item.Source != null) ? GetDdlText(item, true) : string.Empty);
            targetText = ((item.Target != null) ? GetDdlText(item, false) : string.Empty);
            if (swap)
            {
                string text = sourceText;
                sourceText = targetText;
                targetText = text;
            }
        }

        private void AddCommitItem(ComparisonObjectTreeNode item)
        {
            commitItems.Add(new SourceControlOperations.CommitChangeItem(item));
        }

        private void AddGetLatestItem(ComparisonObjectTreeNode item)
        {
            getLatestItems.Add(new SourceControlOperations.GetLatestChangeItem(item));
        }

        private void AddConflictItem(ComparisonObjectTreeNode item)
        {
            conflictItems.Add(new SourceControlOperations.ConflictChangeItem(item));
        }

        /// <summary>
        /// Collects the unchecked rows the user must confirm. Rows that match a returned
        /// dependency, and data rows related to a checked row in either direction, are checked and
        /// listed. When additionalObjects is given, dependencies that match no row are shown as new
        /// checked get-latest rows. Returns false if the dialog is cancelled, after unchecking
        /// every listed row.
        /// </summary>
        private bool ConfirmDependencies(IEnumerable<ISchemaComparisonObject> dependencies, IEnumerable<SourceControlOperations.IChangeItem> items, IDictionary<string, HashSet<string>> relations, List<ComparisonObjectTreeNode> additionalObjects = null)
        {
            IEnumerable<SourceControlOperations.IChangeItem> checkedItems = items.Where((SourceControlOperations.IChangeItem o) => o.Checked);
            IEnumerable<SourceControlOperations.IChangeItem> uncheckedItems = items.Where((SourceControlOperations.IChangeItem o) => !o.Checked);
            List<SourceControlOperations.IChangeItem> list = new List<SourceControlOperations.IChangeItem>();
            // Dependencies already covered by a checked row are dropped; the dependency step compares
            // anew, so its objects are matched to the rows' by type and name (Source, falling back to Target).
            dependencies = dependencies.Where((ISchemaComparisonObject dependency) => items.FirstOrDefault((SourceControlOperations.IChangeItem item) => item.Checked && SameObject.Equals((IDbObject)(dependency.Source ?? dependency.Target), item.Item.Source ?? item.Item.Target)) == null);
            ISchemaObjectNameConverter schemaObjectNameConverter = this.GetIocContainer().Resolve<ISchemaObjectNameConverter>();
            List<ISchemaComparisonObject> list2 = new List<ISchemaComparisonObject>(dependencies);
            foreach (SourceControlOperations.IChangeItem uncheckedItem in uncheckedItems)
            {
                // TryAddDependency removes each matched dependency from list2. What remains in
                // list2 afterwards is exactly the set with no row in the list.
                if (!this.TryAddDependency(uncheckedItem, list, (uncheckedItem.Item.Source ?? uncheckedItem.Item.Target), list2, SameObject) && uncheckedItem.Item.GetComparisonObjectType() == ComparisonObjectType.Data)
                {
                    foreach (SourceControlOperations.IChangeItem checkedItem in checkedItems)
                    {
                        string checkedName = DataComparisonUtils.GetAttributeName(checkedItem.Item, schemaObjectNameConverter);
                        string uncheckedName = DataComparisonUtils.GetAttributeName(uncheckedItem.Item, schemaObjectNameConverter);
                        HashSet<string> hashSet;
                        HashSet<string> hashSet2;
                        if (relations.TryGetValue(checkedName, out hashSet) && hashSet.Contains(uncheckedName) || relations.TryGetValue(uncheckedName, out hashSet2) && hashSet2.Contains(checkedName))
                        {
                            this.AddChecked(uncheckedItem, list);
                        }
                    }
                }
            }
            List<SourceControlOperations.IChangeItem> list3 = new List<SourceControlOperations.IChangeItem>();
            if (additionalObjects != null)
            {
                foreach (ISchemaComparisonObject schemaComparisonObject in list2)
                {
                    SourceControlOperations.GetLatestChangeItem cyY = new SourceControlOperations.GetLatestChangeItem(new ComparisonObjectTreeNode(schemaComparisonObject))
                    {
                        Checked = true
                    };
                    list.Add(cyY);
                    list3.Add(cyY);
                }
            }
            // With nothing to confirm, no dialog is shown and the operation goes ahead.
            if (list.Count <= 0)
            {
                return true;
            }
            bool supportsSchemaName = GetController().Document.Link.GetDataConnectionSupport().ServerInformation.IsPropertySupported("SupportsSchemaName");
            if (new DependenciesConfirmationForm(list, supportsSchemaName).ShowDialog(control) != DialogResult.OK)
            {
                foreach (SourceControlOperations.IChangeItem item in list)
                {
                    item.Checked = false;
                }
                return false;
            }
            if (additionalObjects != null)
            {
                additionalObjects.AddRange(list3.Select((SourceControlOperations.IChangeItem o) => o.Item));
            }
            return true;
        }

        private static readonly IEqualityComparer<IDbObject> SameObject = new DbObjectTypeAndNameComparer();

        private sealed class DbObjectTypeAndNameComparer : IEqualityComparer<IDbObject>
        {
            public bool Equals(IDbObject x, IDbObject y) => x == y || x != null && y != null && x.ObjectType == y.ObjectType && string.Equals(x.Name, y.Name, StringComparison.OrdinalIgnoreCase);

            public int GetHashCode(IDbObject obj) => obj.Name?.ToUpperInvariant().GetHashCode() ?? 0;
        }

        /// <summary>
        /// Returns true when the row is already selected or matches a comparison. A match is
        /// removed, so it cannot be claimed twice. The loop runs backward so RemoveAt does not skip
        /// an element.
        /// </summary>
        private bool TryAddDependency(SourceControlOperations.IChangeItem item, List<SourceControlOperations.IChangeItem> selected, IDbObject dbObject, IList<ISchemaComparisonObject> comparisons, IEqualityComparer<IDbObject> comparer = null)
        {
            if (selected.Contains(item))
            {
                return true;
            }
            for (int i = comparisons.Count - 1; i >= 0; i--)
            {
                IDbObject comparedObject = (IDbObject)(comparisons[i].Source ?? comparisons[i].Target);
                if ((comparedObject == dbObject) || (comparer != null && comparer.Equals(comparedObject, dbObject)))
                {
                    AddChecked(item, selected);
                    comparisons.RemoveAt(i);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A linked partner row from LinkStaticDataItems is added alongside the row, but it is not
        /// checked here.
        /// </summary>
        private void AddChecked(SourceControlOperations.IChangeItem item, List<SourceControlOperations.IChangeItem> selected)
        {
            item.Checked = true;
            selected.Add(item);
            if (item.Parent != null)
            {
                selected.Add(item.Parent);
            }
        }

        /// <summary>
        /// Cancellation counts even when it is wrapped, at any depth, inside an AggregateException.
        /// Any other exception counts as Failed, and null counts as Success.
        /// </summary>
        private void UpdateOperationResult(Exception exception)
        {
            AggregateException aggregateException = exception as AggregateException;
            bool canceled = exception is OperationCanceledException
                || (aggregateException != null && aggregateException.Flatten().InnerExceptions.Any((Exception e) => e is OperationCanceledException || e is TaskCanceledException));
            SetOperationResult(canceled ? OperationResult.Canceled : ((exception == null) ? OperationResult.Success : OperationResult.Failed));
        }
        private void WriteOutput(SourceControlOperations.SourceControlOperation operation, bool started, Exception exception)
        {
            // Start and end messages share one output group, opened with BeginGroup and closed
            // with EndGroup. Every started call must be matched by a finished call, or the group
            // stays open.
            string state = started ? SourceControlSR.SourceControlStarted : ((exception != null) ? ((exception is OperationCanceledException) ? SourceControlSR.SourceControlCanceled : SourceControlSR.SourceControlFailed) : SourceControlSR.SourceControlDone);
            string message = string.Format(CultureInfo.CurrentCulture, SourceControlSR.SourceControlOutput, GetController().Document.Link.Database, GetController().Document.Link.GetDataConnectionSupport().ServerIdentity, SourceControlTextHelper.GetAlgorithmTypeText(operation), state);
            if (started)
            {
                ServiceManager.Output.BeginGroup("General", message, false);
            }
            else
            {
                ServiceManager.Output.EndGroup("General", message, false);
            }
        }

        #region ICommandTarget Members

        /// <summary>
        /// Source control commands are disabled while an operation is running.
        /// </summary>
        public CommandStatus UpdateCommand(ICommand command, object parameter)
        {
            string name = command.Name;
            if (name == "Refresh" || name == "CommitChanges" || name == "GetLatestChanges" || name == "ObjectCommitChanges" || name == "ObjectGetLatestChanges")
            {
                command.Enabled = !GetController().IsBusy;
                return CommandStatus.Handled;
            }
            return CommandStatus.NotHandled;
        }

        public CommandStatus InvokeCommand(ICommand command, object parameter)
        {
            switch (command.Name)
            {
                case "CommitChanges":
                case "ObjectCommitChanges":
                    // The parameter is a sequence of IDbObject; the main menu's command gives none (no explorer selection).
                    SelectObjectsAndRefresh(GetCommitCache(), (IEnumerable<IDbObject>)parameter ?? Enumerable.Empty<IDbObject>());
                    return CommandStatus.Handled;
                case "GetLatestChanges":
                case "ObjectGetLatestChanges":
                    SelectObjectsAndRefresh(GetGetLatestCache(), (IEnumerable<IDbObject>)parameter ?? Enumerable.Empty<IDbObject>());
                    return CommandStatus.Handled;
                case "Refresh":
                    break;
                default:
                    return CommandStatus.NotHandled;
            }
            if (!GetController().IsBusy)
            {
                GetController().Refresh();
            }
            return CommandStatus.Handled;
        }
        #endregion
    }
}
