/*
 * Wires source-control operations for a comparison view. h1Q registers operation types by P7d key,
 * builds one shared Q1l and hands it to the refresh, commit and get-latest actions, and moves
 * compared items between model collections while remapping data states. P1y performs the refresh:
 * mh9 lists its progress steps, and Hhw clears the model's item collections, loads the database,
 * source folder and possibly the database folder, creates that folder when absent, and finishes
 * with two three-way comparisons. Hhw reads the UEQ fields that mh9 assigns.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Devart.SytaTor;
using Devart.SytaTor.SourceControl;
using Devart.Shell;

namespace SourceControlActions
{
    internal class h1Q : AIu
    {
        private P1y refreshAction;

        private Q1l updateRepositoryViewAction;

        private Fr4 commitAction;

        private TrH getLatestAction;
        /// <summary>
        /// Registers each P7d operation key against a type together with a number: Compare with 2,
        /// RefreshRepository with 3 and the rest with 1. The shared Q1l is created before the three
        /// actions because each of them receives it.
        /// </summary>
        public h1Q(IIocContainer container, qkl parent)
            : base(container, parent)
        {
            TET().boy().xTr(P7d.Compare, typeof(Ybh), 2);
            TET().boy().xTr(P7d.Synchronize, typeof(ub4), 1);
            TET().boy().xTr(P7d.SynchronizeData, typeof(G3y), 1);
            TET().boy().xTr(P7d.RefreshRepository, typeof(aTx), 3);
            TET().boy().xTr(P7d.Checkin, typeof(UTy), 1);
            TET().boy().xTr(P7d.Revert, typeof(STD), 1);
            TET().boy().xTr(P7d.Dummy, typeof(XTM), 1);
            TET().boy().xTr(P7d.Checkout, typeof(Gbs), 1);
            TET().boy().xTr(P7d.ThreeWayCompare, typeof(r13), 1);
            TET().boy().xTr(P7d.ThreeWayCompareStaticData, typeof(arJ), 1);
            updateRepositoryViewAction = new Q1l(PEj(), TET());
            refreshAction = new P1y(PEj(), TET(), updateRepositoryViewAction);
            commitAction = new Fr4(PEj(), TET(), updateRepositoryViewAction);
            getLatestAction = new TrH(PEj(), TET(), updateRepositoryViewAction);
        }

        /// <summary>
        /// Runs a refresh through P1y with k7X.Refresh and v7U.None for both v7U arguments.
        /// </summary>
        protected override Task Rhz(OperationParameters actionParams)
        {
            return refreshAction.AFD(actionParams, new UEQ(k7X.Refresh, v7U.None, v7U.None));
        }

        /// <summary>
        /// Commit passes Database as the first v7U argument and SourceFolder as the second; Oh0
        /// uses the same pair reversed for get latest.
        /// </summary>
        protected override Task Fvq(OperationParameters actionParams)
        {
            return commitAction.AFD(actionParams, new UEQ(k7X.Commit, v7U.Database, v7U.SourceFolder));
        }

        protected override Task Oh0(OperationParameters actionParams)
        {
            return getLatestAction.AFD(actionParams, new UEQ(k7X.GetLatest, v7U.SourceFolder, v7U.Database));
        }

        /// <summary>
        /// Moves each item from the okB collection into Bki. For Data items, a one-sided change
        /// becomes InTarget or InSource and BothChanged becomes Different before ks9 is called;
        /// other object types keep their state. Example: a Data item in RemoteChangedLocalUnlinked
        /// ends as InTarget.
        /// </summary>
        protected override void dvj(IEnumerable<km> objects)
        {
            foreach (km changeItem in objects)
            {
                PEj().Bki().Add(changeItem);
                PEj().okB().Remove(changeItem);
                if (changeItem.Qs5() == ComparisonObjectType.Data)
                {
                    if (changeItem.zM() == SourceControlComparisonState.RemoteChangedLocalUnlinked)
                    {
                        changeItem.UN(SourceControlComparisonState.InTarget);
                    }
                    else if (changeItem.zM() == SourceControlComparisonState.LocalChangedRemoteUnlinked)
                    {
                        changeItem.UN(SourceControlComparisonState.InSource);
                    }
                    else if (changeItem.zM() == SourceControlComparisonState.BothChanged)
                    {
                        changeItem.UN(SourceControlComparisonState.Different);
                    }

                    changeItem.ks9();
                }
            }
        }

        /// <summary>
        /// Mirror of dvj that sends items to dku instead. The one-sided Data states map the
        /// opposite way, so RemoteChangedLocalUnlinked becomes InSource here. Data items then call
        /// ksw, and every non-Data item goes through the static km.q6. Here the item leaves okB
        /// only after these steps rather than before them.
        /// </summary>
        protected override void wv7(IEnumerable<km> objects)
        {
            foreach (km changeItem in objects)
            {
                if (changeItem.Qs5() == ComparisonObjectType.Data)
                {
                    if (changeItem.zM() == SourceControlComparisonState.RemoteChangedLocalUnlinked)
                    {
                        changeItem.UN(SourceControlComparisonState.InSource);
                    }
                    else if (changeItem.zM() == SourceControlComparisonState.LocalChangedRemoteUnlinked)
                    {
                        changeItem.UN(SourceControlComparisonState.InTarget);
                    }
                    else if (changeItem.zM() == SourceControlComparisonState.BothChanged)
                    {
                        changeItem.UN(SourceControlComparisonState.Different);
                    }

                    changeItem.ksw();
                }
                else
                {
                    km.q6(changeItem);
                }

                PEj().dku().Add(changeItem);
                PEj().okB().Remove(changeItem);
            }
        }
    }

    internal class P1y : LFe
    {
        /// <summary>
        /// Progress descriptors built in mh9 and passed to the matching step in Hhw.
        /// databaseFolderInfo, updateDatabaseFolderInfo and cleanDatabaseFolderInfo stay null when
        /// mh9's branches skip them.
        /// </summary>
        private UEQ databaseInfo;

        private UEQ checkoutInfo;

        private UEQ sourceFolderInfo;

        private UEQ databaseFolderInfo;

        private UEQ updateDatabaseFolderInfo;

        private UEQ staticDataCompareInfo;

        private UEQ threeWayCompareInfo;

        private UEQ cleanDatabaseFolderInfo;

        private Q1l updateRepositoryViewAction;

        /// <summary>
        /// Created once per P1y with the same source control and model. It runs only at the end of
        /// a refresh, and only when the database folder already existed.
        /// </summary>
        private vrs cleanDatabaseFolderAction;
        public P1y(qkl sourceControl, wok sourceControlModel, Q1l updateRepositoryViewAction)
            : base(sourceControl, sourceControlModel)
        {
            this.updateRepositoryViewAction = updateRepositoryViewAction;
            cleanDatabaseFolderAction = new vrs(sourceControl, sourceControlModel);
        }

        protected override k7X Ahv()
        {
            return k7X.Refresh;
        }

        /// <summary>
        /// Lists the steps in the order Hhw runs them. When the database folder is missing on disk,
        /// a folder refresh and an UpdateDf step are added. When it exists but Ioh() returns null,
        /// only the refresh is added; otherwise neither is. The CleanDf step is added only for an
        /// existing folder.
        /// </summary>
        protected override void mh9(List<y7c> actions)
        {
            databaseInfo = new UEQ(P7d.RefreshRepository, v7U.Database, v7U.None, (y7c)qF0());
            checkoutInfo = new UEQ(P7d.Checkout, v7U.SourceFolder, v7U.None, (y7c)qF0());
            sourceFolderInfo = new UEQ(P7d.RefreshRepository, v7U.SourceFolder, v7U.None, (y7c)qF0());
            // Reset to null on every call so that descriptors from an earlier call are not reused
            // when a branch below is skipped.
            databaseFolderInfo = null;
            threeWayCompareInfo = new UEQ(P7d.ThreeWayCompare, v7U.None, v7U.None, (y7c)qF0());
            updateDatabaseFolderInfo = null;
            cleanDatabaseFolderInfo = null;
            staticDataCompareInfo = new UEQ(P7d.ThreeWayCompareStaticData, v7U.None, v7U.None, (y7c)qF0());
            actions.Add(checkoutInfo);
            actions.Add(sourceFolderInfo);
            actions.Add(databaseInfo);
            bool databaseFolderMissing = !Directory.Exists(SourceControlModel.Options.DatabaseFolderPath);
            if (databaseFolderMissing)
            {
                databaseFolderInfo = new UEQ(P7d.RefreshRepository, v7U.DatabaseFolder, v7U.None, (y7c)qF0());
                actions.Add(databaseFolderInfo);
                updateDatabaseFolderInfo = new UEQ(k7X.UpdateDf, v7U.DatabaseFolder, v7U.None, (y7c)qF0());
                actions.Add(updateDatabaseFolderInfo);
            }
            else if (UF2().Ioh() == null)
            {
                databaseFolderInfo = new UEQ(P7d.RefreshRepository, v7U.DatabaseFolder, v7U.None, (y7c)qF0());
                actions.Add(databaseFolderInfo);
            }

            actions.Add(threeWayCompareInfo);
            actions.Add(staticDataCompareInfo);
            if (!databaseFolderMissing)
            {
                cleanDatabaseFolderInfo = new UEQ(k7X.CleanDf, v7U.DatabaseFolder, v7U.None, (y7c)qF0());
                actions.Add(cleanDatabaseFolderInfo);
            }
        }

        protected override async Task Hhw(OperationParameters actionParams)
        {
            // Empties the three item collections that dvj and wv7 fill, before any loading begins.
            SourceControlModel.Bki().Clear();
            SourceControlModel.dku().Clear();
            SourceControlModel.okB().Clear();
            UF2().loI();
            // Starts the database load, returning a task for the whole step and, through the out
            // parameter, a task for the database itself. The database is awaited and stored on the
            // model before the source-folder work starts.
            Task loadDatabaseTask = TK7.wKK(v7U.Database, UF2().boy(), actionParams.GetCancellationToken(), databaseInfo, out Task<IDatabase> databaseTask);
            wok model = UF2();
            model.Database = await databaseTask;
            // Checkout runs to completion before the source folder is refreshed. The pair runs
            // alongside the rest of the database load and the optional database-folder refresh.
            async Task LoadSourceFolder()
            {
                await TK7.wK1(UF2().boy(), actionParams.GetCancellationToken(), checkoutInfo);
                await TK7.vKJ(v7U.SourceFolder, UF2().boy(), actionParams.GetCancellationToken(), sourceFolderInfo);
            }

            Task sourceFolderTask = LoadSourceFolder();
            Task databaseFolderTask = Task.CompletedTask;
            bool databaseFolderMissing = !Directory.Exists(SourceControlModel.Options.DatabaseFolderPath);
            // Uses the same test as mh9, so databaseFolderInfo is passed here only in the case
            // where mh9 created it.
            if (!databaseFolderMissing && UF2().Ioh() == null)
            {
                databaseFolderTask = TK7.vKJ(v7U.DatabaseFolder, UF2().boy(), actionParams.GetCancellationToken(), databaseFolderInfo);
            }

            // Cancellation is checked before waiting for the parallel loads and again after them.
            // A cancel during loading therefore stops before the folder is created or compared.
            actionParams.GetCancellationToken().ThrowIfCancellationRequested();
            await Task.WhenAll(loadDatabaseTask, sourceFolderTask, databaseFolderTask);
            actionParams.GetCancellationToken().ThrowIfCancellationRequested();
            if (databaseFolderMissing)
            {
                // The missing folder is created and its ReadOnly attribute cleared if set. It is
                // then loaded and passed to updateRepositoryViewAction with the UpdateDf
                // descriptor.
                Directory.CreateDirectory(SourceControlModel.Options.DatabaseFolderPath);
                var directory = new DirectoryInfo(SourceControlModel.Options.DatabaseFolderPath);
                if ((directory.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                {
                    directory.Attributes &= ~FileAttributes.ReadOnly;
                }

                await TK7.vKJ(v7U.DatabaseFolder, UF2().boy(), actionParams.GetCancellationToken(), databaseFolderInfo);
                await updateRepositoryViewAction.AFD(actionParams, updateDatabaseFolderInfo);
            }

            // The schema three-way comparison finishes before the static data comparison starts.
            // Cleanup runs last, and only for a folder that existed at the start.
            await CompareThreeWay(actionParams.GetCancellationToken(), threeWayCompareInfo);
            await CompareStaticDataThreeWay(actionParams.GetCancellationToken(), staticDataCompareInfo);
            if (!databaseFolderMissing)
            {
                await cleanDatabaseFolderAction.AFD(actionParams, cleanDatabaseFolderInfo);
            }
        }

        /// <summary>
        /// Takes an r13 instance from the registry by key and hands it back through ITb in the
        /// finally block, so it is returned even when the comparison throws or is cancelled.
        /// </summary>
        private async Task CompareThreeWay(CancellationToken cancellationToken, y7c compareInfo)
        {
            var compareAction = (r13)UF2().boy().gTo(P7d.ThreeWayCompare);
            try
            {
                await compareAction.FbE(cancellationToken, compareInfo);
            }
            finally
            {
                UF2().boy().ITb(compareAction);
            }
        }

        /// <summary>
        /// Same take-and-return pattern as CompareThreeWay, applied to the arJ static data
        /// comparison.
        /// </summary>
        private async Task CompareStaticDataThreeWay(CancellationToken cancellationToken, y7c compareInfo)
        {
            var compareAction = (arJ)UF2().boy().gTo(P7d.ThreeWayCompareStaticData);
            try
            {
                await compareAction.FbE(cancellationToken, compareInfo);
            }
            finally
            {
                UF2().boy().ITb(compareAction);
            }
        }
    }
}
