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
using Devart.Shell.Core.Data;
using Devart.Shell.Core.Events;
using Devart.Shell.Drawing;
using Wintellect.PowerCollections;

namespace yK
{
    /// <summary>
    /// Backs the source control panel. It runs commit, undo, get-latest and refresh against the
    /// repository, resolves conflicts, and feeds the compare view for the selected row. Checked
    /// rows are remembered in three caches, so a reload keeps the user's selection.
    /// </summary>
    internal class Nn5 : ICommandTarget, IShortcutContextProvider
    {
        public string ShortcutContext => "SourceControl";

        private bpk control;
        private List<string> supportedObjectTypes;
        private lnx operationResult;
        private JnT commitCache;
        private JnT getLatestCache;
        private JnT conflictCache;
        private tm3 controller;
        /// <summary>
        /// Each of these lists is rebuilt in full by FillItems. The UI binds straight to them
        /// through the BindingList getters.
        /// </summary>
        private v7b<xy1> commitItems = new v7b<xy1>();
        private v7b<CyY> getLatestItems = new v7b<CyY>();
        private v7b<wym> conflictItems = new v7b<wym>();
        /// <summary>
        /// Problems can be added from any thread through SLK. ResetState replaces the bag rather
        /// than clearing it, so a send in progress keeps a snapshot of the old set.
        /// </summary>
        private ConcurrentBag<ba> problems = new ConcurrentBag<ba>();

        public Nn5(bpk control, tm3 controller)
        {
            SetCommitCache(new JnT());
            SetGetLatestCache(new JnT());
            SetConflictCache(new JnT());
            SetController(controller);
            this.control = control;
        }

        public IIocContainer FLW()
        {
            return GetController().zmJ();
        }

        /// <summary>
        /// The supported object types are resolved once and then cached. Later changes to the
        /// comparison service are not picked up.
        /// </summary>
        public List<string> DLY()
        {
            if (supportedObjectTypes == null)
            {
                ISchemaComparison comparison = FLW().Resolve<IComparisonService>().Container.Resolve<ISchemaComparison>();
                supportedObjectTypes = new List<string>(comparison.SupportedObjectTypes);
            }
            return supportedObjectTypes;
        }

        public lnx JLS()
        {
            return operationResult;
        }

        private void SetOperationResult(lnx value)
        {
            operationResult = value;
        }

        /// <summary>
        /// This becomes true once a problem is recorded and stays true until the next refresh
        /// resets the bag.
        /// </summary>
        public bool sLa()
        {
            return problems.Count > 0;
        }

        public BindingList<xy1> MLu()
        {
            return commitItems;
        }

        public BindingList<CyY> BLV()
        {
            return getLatestItems;
        }

        public BindingList<wym> fLU()
        {
            return conflictItems;
        }

        public JnT FLX()
        {
            return commitCache;
        }

        private void SetCommitCache(JnT value)
        {
            commitCache = value;
        }

        public JnT TLD()
        {
            return getLatestCache;
        }

        private void SetGetLatestCache(JnT value)
        {
            getLatestCache = value;
        }

        public JnT cLR()
        {
            return conflictCache;
        }

        private void SetConflictCache(JnT value)
        {
            conflictCache = value;
        }

        private tm3 GetController()
        {
            return controller;
        }

        private void SetController(tm3 value)
        {
            controller = value;
        }

        /// <summary>
        /// This is the commit flow. It validates the license, requires a comment when the
        /// repository supports one, and collects dependencies. Dependencies the user did not check
        /// must be confirmed before anything is committed.
        /// </summary>
        internal async Task fn9()
        {
            ILicenseInfo licenseInfo = Devart.Shell.ServiceManager.Shell.ProductInfo as ILicenseInfo;
            if (licenseInfo != null)
            {
                licenseInfo.ValidateLicense(true);
            }
            // The missing-comment check runs before the checked-items check. An empty comment
            // therefore wins even when nothing is checked, and focus moves to the comment box.
            if (VersionControlUtils.IsCommentSupported(GetController().jmQ().Link.RepositoryInfo) && string.IsNullOrEmpty(control.kQE()))
            {
                control.fpK();
                Devart.Shell.ServiceManager.Messages.ShowWarning(Devart.Shell.ServiceManager.MainWindow, SourceControlSR.PleaseEnterComment);
            }
            else
            {
                // This query is lazy. It is enumerated again on each use, so it always reflects
                // the Checked flags at that moment, including any set by ConfirmDependencies.
                IEnumerable<xy1> checkedItems = commitItems.Where((xy1 o) => o.Checked);
                IEnumerable<km> objects = checkedItems.Select((xy1 o) => o.s84());
                if (!objects.Any())
                {
                    Devart.Shell.ServiceManager.Messages.ShowWarning(Devart.Shell.ServiceManager.MainWindow, SourceControlSR.NoObjectsMarkedForCommit);
                }
                else
                {
                    // Stale errors from the last operation are cleared, and the panel is disabled,
                    // before the await. This stops a second operation from starting while this one
                    // runs.
                    Devart.Shell.ServiceManager.ErrorList.RemoveErrors(GetController().SourceControl.cI5());
                    control.mQQ(false);
                    GetController().qmk(false);
                    WriteOutput(k7X.Commit, true, null);
                    Exception exc = null;
                    try
                    {
                        ICollection<ISchemaComparisonObject> dependencies;
                        try
                        {
                            dependencies = await GetController().SourceControl.Svo(objects, k7X.Commit);
                        }
                        finally
                        {
                            GetController().pmI();
                        }
                        // Cancelling the dialog is reported as OperationCanceledException.
                        // UpdateOperationResult and WriteOutput then record it as Canceled rather
                        // than Failed.
                        if (!ConfirmDependencies(dependencies, commitItems, GetController().SourceControl.sIV(GetController().jmQ().IkX())))
                        {
                            throw new OperationCanceledException();
                        }
                        GetController().qmk(true);
                        // Dependencies confirmed by the dialog were checked by AddChecked. Because
                        // objects is lazy, they are included in this commit even though no
                        // additional list is passed.
                        await GetController().SourceControl.Wv3(objects, control.kQE());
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
                            control.vQK(string.Empty);
                            control.SpJ();
                        }
                        else
                        {
                            FillItems();
                        }
                        WriteOutput(k7X.Commit, false, exc);
                        if (exc != null)
                        {
                            // The panel is re-enabled only on failure or cancel. After a success
                            // it stays disabled; the refresh path enables it again.
                            control.mQQ(true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This undoes local changes for the checked commit rows. It asks for confirmation first,
        /// because local edits are discarded.
        /// </summary>
        internal async Task Jnw()
        {
            IEnumerable<xy1> checkedItems = commitItems.Where((xy1 o) => o.Checked);
            IEnumerable<km> objects = checkedItems.Select((xy1 o) => o.s84());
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
                Devart.Shell.ServiceManager.ErrorList.RemoveErrors(GetController().SourceControl.cI5());
                control.mQQ(false);
                GetController().qmk(false);
                WriteOutput(k7X.Undo, true, null);
                Exception exc = null;
                try
                {
                    ICollection<ISchemaComparisonObject> dependencies;
                    try
                    {
                        dependencies = await GetController().SourceControl.Svo(objects, k7X.Undo);
                    }
                    finally
                    {
                        GetController().pmI();
                    }
                    List<km> additionalObjects = new List<km>();
                    // The relation map falls back from NkD to jkR when NkD is null. Dependencies
                    // that are not in the list are returned through additionalObjects and undone
                    // as well.
                    if (!ConfirmDependencies(dependencies, commitItems, GetController().SourceControl.sIV(GetController().jmQ().NkD() ?? GetController().jmQ().jkR()), additionalObjects))
                    {
                        throw new OperationCanceledException();
                    }
                    GetController().qmk(true);
                    await GetController().SourceControl.lv1(objects.Concat(additionalObjects));
                }
                catch (Exception exc1)
                {
                    exc = exc1;
                }
                if (!control.IsDisposed)
                {
                    UpdateOperationResult(exc);
                    WriteOutput(k7X.Undo, false, exc);
                    // Only schema objects are refreshed in the database explorer, and only when an
                    // explorer manager is registered.
                    if ((exc == null) && (FLW().IsRegistered<IDbExplorerManager>()))
                    {
                        FLW().Resolve<IDbExplorerManager>().RefreshNodes(GetController().jmQ().Link.z7W(), objects.Where(((km item) => item.Qs5() == ComparisonObjectType.Schema)).Select(((km item) => xKB.nKU(item))));
                    }
                    if (exc != null)
                    {
                        control.mQQ(true);
                    }
                }
            }
        }

        /// <summary>
        /// This is the get-latest flow. It overwrites database objects with the repository
        /// versions, along with any dependencies the user confirms.
        /// </summary>
        internal async Task in0()
        {
            ILicenseInfo licenseInfo = Devart.Shell.ServiceManager.Shell.ProductInfo as ILicenseInfo;
            if (licenseInfo != null)
            {
                licenseInfo.ValidateLicense(true);
            }
            IEnumerable<CyY> checkedItems = getLatestItems.Where((CyY o) => o.Checked);
            IEnumerable<km> objects = checkedItems.Select((CyY o) => o.s84());
            if (!objects.Any())
            {
                Devart.Shell.ServiceManager.Messages.ShowWarning(Devart.Shell.ServiceManager.MainWindow, SourceControlSR.NoObjectsMarkedForGetLatest);
            }
            else
            {
                // A table can lose data when it is rebuilt from the repository. When any checked
                // schema object is a table, an OK/Cancel warning is shown, and 1 (Cancel) aborts.
                bool hasTables = objects.Any((km item) => item.Qs5() == ComparisonObjectType.Schema && item.Ah() != null && item.Ah().ObjectType == "Table");
                if (hasTables)
                {
                    if (Devart.Shell.ServiceManager.Messages.ShowMessage(Devart.Shell.ServiceManager.MainWindow, SourceControlSR.WarningOperationCanCauseLossOfData, string.Empty, new string[] { GlossaryRes.OkButton, GlossaryRes.CancelButton }, 0, 1, MessageIcon.Warning) == 1)
                    {
                        return;
                    }
                }
                Devart.Shell.ServiceManager.ErrorList.RemoveErrors(GetController().SourceControl.cI5());
                control.mQQ(false);
                GetController().qmk(false);
                WriteOutput(k7X.GetLatest, true, null);
                Exception exc = null;
                try
                {
                    ICollection<ISchemaComparisonObject> dependencies;
                    try
                    {
                        dependencies = await GetController().SourceControl.Svo(objects, k7X.GetLatest);
                    }
                    finally
                    {
                        GetController().pmI();
                    }
                    List<km> additionalObjects = new List<km>();
                    if (!ConfirmDependencies(dependencies, getLatestItems, GetController().SourceControl.sIV(GetController().jmQ().jkR()), additionalObjects))
                    {
                        throw new OperationCanceledException();
                    }
                    GetController().qmk(true);
                    await GetController().SourceControl.vvr(objects.Concat(additionalObjects));
                }
                catch (Exception exc1)
                {
                    exc = exc1;
                }
                // Unlike commit and undo, this path does not call UpdateOperationResult. JLS still
                // returns the previous operation's result afterwards.
                if (!control.IsDisposed)
                {
                    WriteOutput(k7X.GetLatest, false, exc);
                    if ((exc == null) && (FLW().IsRegistered<IDbExplorerManager>()))
                    {
                        FLW().Resolve<IDbExplorerManager>().RefreshNodes(GetController().jmQ().Link.z7W(), objects.Where(((km item) => item.Qs5() == ComparisonObjectType.Schema)).Select(((km item) => xKB.nKU(item))));
                    }
                    if (exc != null)
                    {
                        control.mQQ(true);
                        FillItems();
                    }
                }
            }
        }

        internal void gnz(bool value)
        {
            foreach (xy1 item in commitItems)
            {
                item.Checked = value;
            }
        }
        internal void LLq(bool value)
        {
            foreach (CyY item in getLatestItems)
            {
                item.Checked = value;
            }
        }
        internal void rLj(bool value)
        {
            foreach (wym item in conflictItems)
            {
                item.Checked = value;
            }
        }
        /// <summary>
        /// Applies aIU to the checked conflict rows. Checked state is saved before refilling, so
        /// rows that remain keep their check marks.
        /// </summary>
        internal void rL1()
        {
            IEnumerable<km> objects = conflictItems.Where(o => o.Checked).Select(o => o.s84());
            if (!objects.Any())
            {
                Devart.Shell.ServiceManager.Messages.ShowWarning(Devart.Shell.ServiceManager.MainWindow, SourceControlSR.NoObjectsMarkedForConflict);
                return;
            }
            GetController().SourceControl.aIU(objects);
            SaveCheckedItems();
            FillItems();
        }
        internal void zLk()
        {
            IEnumerable<km> objects = conflictItems.Where(o => o.Checked).Select(o => o.s84());
            if (!objects.Any())
            {
                Devart.Shell.ServiceManager.Messages.ShowWarning(Devart.Shell.ServiceManager.MainWindow, SourceControlSR.NoObjectsMarkedForConflict);
                return;
            }
            GetController().SourceControl.hId(objects);
            SaveCheckedItems();
            FillItems();
        }
        /// <summary>
        /// This is a full refresh. Checked state is saved and problems are reset before the status
        /// reload, and the lists are rebuilt from the result even when the reload fails.
        /// </summary>
        internal async Task TL7()
        {
            control.mQQ(false);
            GetController().qmk(false);
            ResetState();
            WriteOutput(k7X.Refresh, true, null);
            Devart.Shell.ServiceManager.ErrorList.RemoveErrors(GetController().SourceControl.cI5());
            Exception exc = null;
            try
            {
                await GetController().SourceControl.qvb();
            }
            catch (Exception exc1)
            {
                exc = exc1;
            }
            if (!control.IsDisposed)
            {
                UpdateOperationResult(exc);
                // pmI runs here only when the panel is still alive, and after the await instead of
                // in a finally block.
                GetController().pmI();
                ReloadItems();
                WriteOutput(k7X.Refresh, false, exc);
                control.mQQ(true);
            }
        }
        /// <summary>
        /// Shows the compare view for the row at index. A negative index means no selection and
        /// clears the view. Rows that are not eyX are ignored.
        /// </summary>
        internal void jLF(IList items, int index)
        {
            if (index < 0)
            {
                ClearComparison();
                return;
            }
            eyX item = items[index] as eyX;
            if (item == null)
            {
                return;
            }
            // The image numbers are resource indices, and 2711/2712 are the conflict images for
            // each side. In get-latest rows the repository is the source, so the sides and the
            // one-sided arrows 1818/1819 are swapped to keep the view oriented the same way as the
            // commit rows.
            int equalityImage = GetEqualityImage(item.s84().zM());
            (int ImageIndex, string Caption) source = GetObjectImageAndCaption(item.s84().AP(), item.ChangeType, 2711);
            (int ImageIndex, string Caption) target = GetObjectImageAndCaption(item.s84().Ah(), item.ChangeType, 2712);
            if (item is CyY)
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
            control.KQf().TargetImageIndex = target.ImageIndex;
            control.KQf().SourceImageIndex = source.ImageIndex;
            control.KQf().SourceCaption = source.Caption;
            control.KQf().TargetCaption = target.Caption;
            control.KQf().EqualityImage = new ImageDescriptor(equalityImage);
            if (item.s84().Qs5() == ComparisonObjectType.Schema)
            {
                // Differences are highlighted when the states differ or when either side has an
                // image. A missing side yields -1.
                bool showDifferences = item.s84().zM() == SourceControlComparisonState.Different || source.ImageIndex >= 0 || target.ImageIndex >= 0;
                ShowSchemaComparison(item, showDifferences);
                return;
            }
            // Data rows with no data comparison object switch to a placeholder mode with empty
            // captions.
            if (((Pp)(object)item.s84()).dQ() == null)
            {
                control.KQf().Mode = VersionControlCompareMode.DataCompareLibraryMissing;
                control.KQf().SourceCaption = (control.KQf().TargetCaption = string.Empty);
                return;
            }
            ShowDataComparison(item);
        }
        private void ClearComparison()
        {
            control.KQf().SourceCaption = (control.KQf().TargetCaption = string.Empty);
            control.KQf().EqualityImage = null;
            control.KQf().SourceImageIndex = (control.KQf().TargetImageIndex = -1);
            control.KQf().SetShowDifferences(false);
            control.KQf().SetTexts(string.Empty, string.Empty, null);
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
        private void ShowSchemaComparison(eyX item, bool showDifferences)
        {
            GetDdlTexts(item.s84(), out var sourceText, out var targetText, item is CyY);
            if (!showDifferences)
            {
                control.KQf().SetShowDifferences(false);
            }
            control.KQf().Mode = VersionControlCompareMode.SchemaCompare;
            control.KQf().SetTexts(sourceText, targetText, GetController().jmQ().Options.SchemaComparisonOptions);
            if (showDifferences)
            {
                control.KQf().SetShowDifferences(true);
            }
        }
        /// <summary>
        /// Commit rows sync toward the target and get-latest rows toward the source. Conflict rows
        /// have no direction and use neutral captions.
        /// </summary>
        private void ShowDataComparison(eyX item)
        {
            CompareHostControl.UpdateDataCompareParams updateDataCompareParams = new CompareHostControl.UpdateDataCompareParams
            {
                ComparisonObject = ((Pp)(object)item.s84()).dQ(),
                SourceCaption = VersionControlSR.DataCompareAddedHeader,
                DifferentCaption = VersionControlSR.DataCompareChangedHeader,
                TargetCaption = VersionControlSR.DataCompareRemovedHeader,
                EqualCaption = VersionControlSR.DataCompareEqualHeader
            };
            if (item is xy1)
            {
                updateDataCompareParams.SynchronizationDirection = CompareHostControl.UpdateDataCompareParams.Direction.ToTarget;
            }
            else if (item is CyY)
            {
                updateDataCompareParams.SynchronizationDirection = CompareHostControl.UpdateDataCompareParams.Direction.ToSource;
            }
            else
            {
                updateDataCompareParams.SourceCaption = VersionControlSR.DataCompareSourceHeader;
                updateDataCompareParams.DifferentCaption = VersionControlSR.DataCompareDifferentHeader;
                updateDataCompareParams.TargetCaption = VersionControlSR.DataCompareTargetHeader;
            }
            control.KQf().UpdateDataCompare(updateDataCompareParams);
        }
        /// <summary>
        /// This is async void, called from command handlers. Exceptions from TL7 are not seen by
        /// the caller. The cache is updated with notifications off (onp(false)), then turned back
        /// on before the refresh.
        /// </summary>
        private async void SelectObjectsAndRefresh(JnT targetCache, IEnumerable<IDbObject> dbObjects)
        {
            // A Database object in the selection is passed to gnE, presumably so the whole
            // database counts as selected.
            bool hasDatabase = dbObjects.Any((IDbObject dbObject) => dbObject.ObjectType == "Database");
            targetCache.onp(false);
            targetCache.rn3();
            targetCache.gnE(hasDatabase);
            foreach (IDbObject selected in dbObjects)
            {
                targetCache.Tno(selected);
            }
            targetCache.onp(true);
            // When an operation is already running (JmL), only the selection is stored, and the
            // next refresh applies it.
            if (!GetController().JmL())
            {
                await TL7();
            }
        }
        private void ReloadItems()
        {
            FillItems();
            control.KpE();
        }
        private void ResetState()
        {
            SaveCheckedItems();
            control.jpI();
            problems = new ConcurrentBag<ba>();
        }
        /// <summary>
        /// Replaces each cache with the rows checked at this moment. Unchecked rows are forgotten,
        /// not kept from earlier saves.
        /// </summary>
        private void SaveCheckedItems()
        {
            FLX().rn3();
            foreach (xy1 item in commitItems)
            {
                if (item.Checked)
                {
                    FLX().ynr(item);
                }
            }
            TLD().rn3();
            foreach (CyY item in getLatestItems)
            {
                if (item.Checked)
                {
                    TLD().ynr(item);
                }
            }
            cLR().rn3();
            foreach (wym item in conflictItems)
            {
                if (item.Checked)
                {
                    cLR().ynr(item);
                }
            }
        }
        /// <summary>
        /// Rebuilds all three lists from the controller state. Q7k/Y7I bracket each rebuild and are
        /// paired in finally blocks, so notifications resume even when filling throws. The order
        /// inside each block is: clear, add, link static data, restore checks, sort.
        /// </summary>
        private void FillItems()
        {
            using (ISchemaComparison comparison = Devart.Shell.ServiceManager.GetContainer(GetController().jmQ().Link.ConnectionModel.Provider).Resolve<IComparisonService>().Container.Resolve<ISchemaComparison>())
            {
                aK0 comparer = new aK0(new List<string>(comparison.SupportedObjectTypes));
                commitItems.Q7k();
                try
                {
                    commitItems.Clear();
                    this.GetController().jmQ().Bki().ForEach(new Action<km>(this.AddCommitItem));
                    this.LinkStaticDataItems(commitItems);
                    foreach (xy1 item in commitItems)
                    {
                        if (FLX().Hnb(item))
                        {
                            item.Checked = true;
                        }
                    }
                    Algorithms.SortInPlace(commitItems, comparer);
                }
                finally
                {
                    commitItems.Y7I();
                }
                getLatestItems.Q7k();
                try
                {
                    getLatestItems.Clear();
                    GetController().jmQ().dku().ForEach(AddGetLatestItem);
                    LinkStaticDataItems(getLatestItems);
                    foreach (CyY item in getLatestItems)
                    {
                        if (TLD().Hnb(item))
                        {
                            item.Checked = true;
                        }
                    }
                    Algorithms.SortInPlace(getLatestItems, comparer);
                }
                finally
                {
                    getLatestItems.Y7I();
                }
                conflictItems.Q7k();
                try
                {
                    conflictItems.Clear();
                    GetController().jmQ().okB().ForEach(AddConflictItem);
                    LinkStaticDataItems(conflictItems);
                    foreach (wym item in conflictItems)
                    {
                        if (cLR().Hnb(item))
                        {
                            item.Checked = true;
                        }
                    }
                    Algorithms.SortInPlace(conflictItems, comparer);
                }
                finally
                {
                    conflictItems.Y7I();
                }
            }
        }
        /// <summary>
        /// Rows that share a full name are paired only when one of them is StaticData, so a table's
        /// schema row and its static-data row travel together. Only the first two rows of a group
        /// are linked; a third is ignored.
        /// </summary>
        private void LinkStaticDataItems(IEnumerable<eyX> items)
        {
            foreach (IGrouping<string, eyX> group in items.ToLookup((eyX item) => xKB.nKU(item.s84()).FullName))
            {
                if (group.Count() < 2)
                {
                    continue;
                }
                eyX first = group.ElementAt(0);
                eyX second = group.ElementAt(1);
                if (first.Type == "StaticData" || second.Type == "StaticData")
                {
                    first.k8B(second);
                    second.k8B(first);
                }
            }
        }
        internal void xLI(List<eyX> items)
        {
            KeyValuePair<IDatabaseToVersionControlLink, List<IDbObject>> parameter = new KeyValuePair<IDatabaseToVersionControlLink, List<IDbObject>>(GetController().jmQ().Link, items.Select((eyX item) => item.s84().AP() ?? item.s84().Ah()).ToList());
            ServiceManager.Commands.InvokeCommand("ChangesHistory", "SourceControl", parameter);
        }
        internal void LLE()
        {
            GetController().Mm1();
        }
        internal void SLK(ba problem)
        {
            problems.Add(problem);
        }
        internal void yLJ()
        {
            Devart.Shell.ServiceManager.Events.GetEvent<SendFeedbackEvent>().Publish(CreateFeedbackArgs(problems));
        }
        /// <summary>
        /// Builds the feedback text and attachments. The stored:fragment marker turns the fragment
        /// into a text attachment and uses its generated path. Other files are attached once,
        /// compared case-insensitively. On failure the attachments already created are disposed
        /// before rethrowing.
        /// </summary>
        private static SendFeedbackEventArgs CreateFeedbackArgs(IEnumerable<ba> problemList)
        {
            StringBuilder text = new StringBuilder();
            Attachments attachments = new Attachments();
            try
            {
                foreach (ba problem in problemList)
                {
                    string path = problem.tu();
                    if (problem.tu() == "stored:fragment")
                    {
                        attachments.AddText(problem.Fragment);
                        path = attachments.Last().FilePath;
                    }
                    else if (!attachments.Any((Attachment attachment) => attachment.FilePath.Equals(problem.tu(), StringComparison.OrdinalIgnoreCase)))
                    {
                        attachments.AddFile(problem.tu());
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
        private string GetDdlText(km item, bool source)
        {
            IServerInformation serverInformation = GetController().jmQ().Link.z7W().ServerInformation;
            IOptionGroup schemaComparisonOptions = GetController().jmQ().Options.SchemaComparisonOptions;
            // Delimiters are turned off only for this DDL render. The memento is disposed on every
            // return.
            using (OptionGroupMemento memento = new OptionGroupMemento(schemaComparisonOptions))
            {
                memento.SetValue("UseDelimiter", false);
                if (!source)
                {
                    return item.Ah().GetDdlText(schemaComparisonOptions, serverInformation);
                }
                return item.AP().GetDdlText(schemaComparisonOptions, serverInformation);
            }
        }

        private void GetDdlTexts(km item, out string sourceText, out string targetText, bool swap)
        {
            sourceText = ((item.AP() != null) ? GetDdlText(item, true) : string.Empty);
            targetText = ((item.Ah() != null) ? GetDdlText(item, false) : string.Empty);
            if (swap)
            {
                string text = sourceText;
                sourceText = targetText;
                targetText = text;
            }
        }

        private void AddCommitItem(km item)
        {
            commitItems.Add(new xy1(item));
        }

        private void AddGetLatestItem(km item)
        {
            getLatestItems.Add(new CyY(item));
        }

        private void AddConflictItem(km item)
        {
            conflictItems.Add(new wym(item));
        }

        /// <summary>
        /// Collects the unchecked rows the user must confirm. Rows that match a returned
        /// dependency, and data rows related to a checked row in either direction, are checked and
        /// listed. When additionalObjects is given, dependencies that match no row are shown as new
        /// checked get-latest rows. Returns false if the dialog is cancelled, after unchecking
        /// every listed row.
        /// </summary>
        private bool ConfirmDependencies(IEnumerable<ISchemaComparisonObject> dependencies, IEnumerable<eyX> items, IDictionary<string, HashSet<string>> relations, List<km> additionalObjects = null)
        {
            IEnumerable<eyX> checkedItems = items.Where((eyX o) => o.Checked);
            IEnumerable<eyX> uncheckedItems = items.Where((eyX o) => !o.Checked);
            List<eyX> list = new List<eyX>();
            // Dependencies already covered by a checked row are dropped by reference match on
            // Source, falling back to Target.
            dependencies = dependencies.Where((ISchemaComparisonObject dependency) => items.FirstOrDefault((eyX item) => item.Checked && (dependency.Source ?? dependency.Target) == item.s84()) == null);
            ISchemaObjectNameConverter schemaObjectNameConverter = this.FLW().Resolve<ISchemaObjectNameConverter>();
            List<ISchemaComparisonObject> list2 = new List<ISchemaComparisonObject>(dependencies);
            foreach (eyX uncheckedItem in uncheckedItems)
            {
                // TryAddDependency removes each matched dependency from list2. What remains in
                // list2 afterwards is exactly the set with no row in the list.
                if (!this.TryAddDependency(uncheckedItem, list, xKB.nKU(uncheckedItem.s84()), list2, null) && uncheckedItem.s84().Qs5() == ComparisonObjectType.Data)
                {
                    foreach (eyX checkedItem in checkedItems)
                    {
                        string checkedName = lKm.DKW(checkedItem.s84(), schemaObjectNameConverter);
                        string uncheckedName = lKm.DKW(uncheckedItem.s84(), schemaObjectNameConverter);
                        HashSet<string> hashSet;
                        HashSet<string> hashSet2;
                        if (relations.TryGetValue(checkedName, out hashSet) && hashSet.Contains(uncheckedName) || relations.TryGetValue(uncheckedName, out hashSet2) && hashSet2.Contains(checkedName))
                        {
                            this.AddChecked(uncheckedItem, list);
                        }
                    }
                }
            }
            List<eyX> list3 = new List<eyX>();
            if (additionalObjects != null)
            {
                foreach (ISchemaComparisonObject schemaComparisonObject in list2)
                {
                    CyY cyY = new CyY(new km(schemaComparisonObject))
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
            bool supportsSchemaName = GetController().jmQ().Link.z7W().ServerInformation.IsPropertySupported("SupportsSchemaName");
            if (new GCV(list, supportsSchemaName).ShowDialog(control) != DialogResult.OK)
            {
                foreach (eyX item in list)
                {
                    item.Checked = false;
                }
                return false;
            }
            if (additionalObjects != null)
            {
                additionalObjects.AddRange(list3.Select((eyX o) => o.s84()));
            }
            return true;
        }

        /// <summary>
        /// Returns true when the row is already selected or matches a comparison. A match is
        /// removed, so it cannot be claimed twice. The loop runs backward so RemoveAt does not skip
        /// an element.
        /// </summary>
        private bool TryAddDependency(eyX item, List<eyX> selected, IDbObject dbObject, IList<ISchemaComparisonObject> comparisons, IEqualityComparer<IDbObject> comparer = null)
        {
            if (selected.Contains(item))
            {
                return true;
            }
            for (int i = comparisons.Count - 1; i >= 0; i--)
            {
                IDbObject comparedObject = comparisons[i].Source ?? comparisons[i].Target;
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
        private void AddChecked(eyX item, List<eyX> selected)
        {
            item.Checked = true;
            selected.Add(item);
            if (item.H8V() != null)
            {
                selected.Add(item.H8V());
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
            SetOperationResult(canceled ? lnx.Canceled : ((exception == null) ? lnx.Success : lnx.Failed));
        }
        private void WriteOutput(k7X operation, bool started, Exception exception)
        {
            // Start and end messages share one output group, opened with BeginGroup and closed
            // with EndGroup. Every started call must be matched by a finished call, or the group
            // stays open.
            string state = started ? SourceControlSR.SourceControlStarted : ((exception != null) ? ((exception is OperationCanceledException) ? SourceControlSR.SourceControlCanceled : SourceControlSR.SourceControlFailed) : SourceControlSR.SourceControlDone);
            string message = string.Format(CultureInfo.CurrentCulture, SourceControlSR.SourceControlOutput, GetController().jmQ().Link.Database, GetController().jmQ().Link.z7W().ServerIdentity, EKD.XKR(operation), state);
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
                command.Enabled = !GetController().JmL();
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
                    // The parameter must be a sequence of IDbObject, or the cast throws.
                    SelectObjectsAndRefresh(FLX(), (IEnumerable<IDbObject>)parameter);
                    return CommandStatus.Handled;
                case "GetLatestChanges":
                case "ObjectGetLatestChanges":
                    SelectObjectsAndRefresh(TLD(), (IEnumerable<IDbObject>)parameter);
                    return CommandStatus.Handled;
                case "Refresh":
                    break;
                default:
                    return CommandStatus.NotHandled;
            }
            if (!GetController().JmL())
            {
                GetController().Refresh();
            }
            return CommandStatus.Handled;
        }
        #endregion
    }
}
