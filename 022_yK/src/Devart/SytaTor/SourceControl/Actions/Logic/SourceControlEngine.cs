using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Devart.Shell;
using Devart.SytaTor.Compare;
using Devart.SytaTor.VersionControl;

namespace Devart.SytaTor.SourceControl.Actions.Logic
{
    /// <summary>
    /// The operations of one linked database, one at a time: a call while another runs throws
    /// rather than waits. Refresh fills the model's lists: ComparedDatabaseRevisions holds the
    /// changes made in the database (and the conflicts), Revisions the changes made in the working
    /// copy (and the conflicts). Commit, get latest and undo refresh the lists when they are done.
    /// The rows of the link's static-data tables are rows of the lists too (DataRevisionItem):
    /// commit writes them as data scripts, get latest and undo make the database's rows like the
    /// working copy's or the base's.
    /// </summary>
    internal class SourceControlEngine
    {
        private int busy;

        public SourceControlEngine(ISourceControlModel model, SourceControlPanelModel visualModel = null)
        {
            Model = model;
            VisualModel = visualModel ?? new SourceControlPanelModel();
        }

        public ISourceControlModel Model { get; }

        public SourceControlPanelModel VisualModel { get; }

        public bool IsBusy
        {
            get { return busy != 0; }
        }

        /// <summary>
        /// Connects to the repository and makes its working copy, then refreshes.
        /// </summary>
        public Task InitializeAsync(CancellationToken cancellationToken)
        {
            return RunExclusiveAsync(async () =>
            {
                IVersionControlClientManager manager = ServiceManager.Container.Resolve<IVersionControlClientManager>();
                using (ILease<IVersionControlClient> lease = await manager.LeaseClientAsync(Model.Link.RepositoryInfo, false, cancellationToken))
                    await lease.Value.InitializeLocalRepositoryAsync(cancellationToken);
                await RefreshCoreAsync(cancellationToken);
                return true;
            });
        }

        public Task RefreshAsync(CancellationToken cancellationToken)
        {
            return RunExclusiveAsync(async () =>
            {
                await RefreshCoreAsync(cancellationToken);
                return true;
            });
        }

        /// <summary>
        /// Commits the rows given, or every change made in the database when none are given.
        /// </summary>
        public Task<CommitAction> CommitAsync(IEnumerable<SourceControlRevisionItem> items, string comment, CancellationToken cancellationToken)
        {
            return RunExclusiveAsync(async () =>
            {
                List<SourceControlRevisionItem> chosen = (items ?? Model.ComparedDatabaseRevisions.Where(i => i.ChangeState == SourceControlComparisonState.LocalChangedRemoteUnlinked)).ToList();
                if (chosen.Count == 0)
                    throw new InvalidOperationException("There are no changes to commit.");
                CommitAction commit = new CommitAction(Model, VisualModel, chosen, comment);
                await commit.ExecuteAsync(cancellationToken);
                List<SourceControlRevisionItem> data = chosen.OfType<DataRevisionItem>().ToList<SourceControlRevisionItem>();
                if (data.Count > 0)
                    await new UpdateFileSystemStateAction(Model, VisualModel, new CompareStateUpdater(Model)).ExecuteAsync(new CompareAndSyncParams { Revisions = data, CancellationToken = cancellationToken }, commit.WorkingSchemaMetadataProvider);
                await RefreshCoreAsync(cancellationToken);
                return commit;
            });
        }

        /// <summary>
        /// Applies the rows given, or every change made in the working copy when none are given.
        /// </summary>
        public Task<GetLatestAction> GetLatestAsync(IEnumerable<SourceControlRevisionItem> items, CancellationToken cancellationToken)
        {
            return RunExclusiveAsync(async () =>
            {
                GetLatestAction getLatest = new GetLatestAction(Model, VisualModel, items?.Where(i => !(i is DataRevisionItem)));
                await getLatest.ExecuteAsync(cancellationToken);
                List<SourceControlRevisionItem> data = (items ?? Model.Revisions.Where(i => i.ChangeState == SourceControlComparisonState.RemoteChangedLocalUnlinked)).OfType<DataRevisionItem>().ToList<SourceControlRevisionItem>();
                if (data.Count > 0)
                    await new CompareAndUpdateAction(Model, VisualModel, new CompareStateUpdater(Model)).ExecuteAsync(new CompareAndSyncParams { Revisions = data, CancellationToken = cancellationToken }, null);
                await RefreshCoreAsync(cancellationToken);
                return getLatest;
            });
        }

        /// <summary>
        /// Undoes the database's changes to the rows given.
        /// </summary>
        public Task<UndoAction> UndoAsync(IEnumerable<SourceControlRevisionItem> items, CancellationToken cancellationToken)
        {
            return RunExclusiveAsync(async () =>
            {
                UndoAction undo = new UndoAction(Model, VisualModel, items);
                await undo.ExecuteAsync(cancellationToken);
                await RefreshCoreAsync(cancellationToken);
                return undo;
            });
        }

        private async Task RefreshCoreAsync(CancellationToken cancellationToken)
        {
            bool baseMissing = !Directory.Exists(Model.DatabaseFolderPath);
            Model.ComparedDatabaseRevisions.Clear();
            Model.FilteredRevisions.Clear();
            Model.Revisions.Clear();
            CompareAction compare = new CompareAction(Model, VisualModel);
            await compare.ExecuteAsync(cancellationToken);
            WorkingSchemaMetadataProvider sides = compare.WorkingSchemaMetadataProvider;
            if (baseMissing)
                MakeBase(sides);
            RevisionClassifier.Classify(Model.ComparedDatabaseRevisions, sides.BaseSchemaMetadata.DbObjects, sides.NamingContext, true);
            await new CompareDataAction(Model, VisualModel).ExecuteAsync(sides, cancellationToken);
            RevisionClassifier.ClassifyData(Model.ComparedDatabaseRevisions.OfType<DataRevisionItem>(), sides);
            foreach (SourceControlRevisionItem item in Model.ComparedDatabaseRevisions.ToList())
            {
                if (item.ChangeState == SourceControlComparisonState.LocalChangedRemoteUnlinked)
                    continue;
                Model.Revisions.Add(item);
                if (item.ChangeState == SourceControlComparisonState.RemoteChangedLocalUnlinked)
                    Model.ComparedDatabaseRevisions.Remove(item);
            }
        }

        /// <summary>
        /// The base of a link that has none yet (a new link, also one made again to a folder that holds the
        /// scripts): the scripts of the objects, and the data scripts of the static data, that the database and
        /// the working copy hold alike, so that a later difference is a change of the side that made it. What
        /// differs when linked stays a change of both sides.
        /// </summary>
        private void MakeBase(WorkingSchemaMetadataProvider sides)
        {
            Directory.CreateDirectory(Model.DatabaseFolderPath);
            CommitAction.WriteScripts(Model.DatabaseFolderPath, Model.FilteredRevisions.Select(i => i.ComparisonObject).OfType<SchemaComparisonObject>().Where(o => o.State == ComparisonState.Equal).ToList(), null);
            foreach (KeyValuePair<string, TableRecords> table in sides.SourceDataTables)
            {
                if (sides.TargetDataTables.TryGetValue(table.Key, out TableRecords workingCopy) && RevisionClassifier.AreEqual(table.Value, workingCopy))
                    CompareStateUpdater.CopyToBase(StaticDataScript.GetFilePath(Model.Link.SourceFolderPath, table.Key), StaticDataScript.GetFilePath(Model.DatabaseFolderPath, table.Key));
            }
        }

        private async Task<T> RunExclusiveAsync<T>(Func<Task<T>> operation)
        {
            if (Interlocked.CompareExchange(ref busy, 1, 0) != 0)
                throw new InvalidOperationException("Another source control operation is running.");
            try
            {
                return await operation();
            }
            finally
            {
                busy = 0;
            }
        }
    }
}
