/*
 * Brings the repository's latest changes into the working copy, re-reads the working copy,
 * compares it as the source against the database, classifies the differing rows against the base,
 * and marks only the chosen rows for the script. If any row is chosen, it synchronizes the
 * database and copies those objects' working-copy scripts into the base folder; otherwise it stops
 * after marking. Callers read AppliedObjects and Script afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Devart.Shell;
using Devart.SytaTor.Compare;
using Devart.SytaTor.VersionControl;

namespace Devart.SytaTor.SourceControl.Actions.Logic
{
    /// <summary>
    /// Updates the working copy from the repository, then makes the database like the working
    /// copy for the objects changed there since the last synchronization (or for the rows the
    /// caller names, conflicts included); objects changed only in the database are left alone.
    /// The base (DF) takes the applied scripts.
    /// </summary>
    internal class GetLatestAction : SourceControlAction
    {
        private static readonly Encoding ScriptEncoding = new UTF8Encoding(false);

        private readonly IList<SourceControlRevisionItem> items;

        /// <param name="items">The rows to apply, or null for every change made in the working copy.</param>
        public GetLatestAction(ISourceControlModel model, SourceControlPanelModel visualModel, IEnumerable<SourceControlRevisionItem> items)
            : base(model, visualModel)
        {
            // A null list stays null and means take every row classified as changed only in the
            // repository.
            this.items = items?.ToList();
        }

        public SynchronizationScript Script { get; private set; }

        public IList<ISchemaComparisonObject> AppliedObjects { get; } = new List<ISchemaComparisonObject>();

        protected override async Task ExecuteInternal(CancellationToken cancellationToken)
        {
            BaseSchemaAndDataComparisonAction compareAction = new BaseSchemaAndDataComparisonAction(Operations.Compare, ReferencePropertyName.SourceFolder, ReferencePropertyName.Database, CreateProgressSink());
            BaseSchemaAndDataComparisonAction syncAction = new BaseSchemaAndDataComparisonAction(Operations.Synchronize, ReferencePropertyName.SourceFolder, ReferencePropertyName.Database, CreateProgressSink());
            IVersionControlClientManager manager = ServiceManager.Container.Resolve<IVersionControlClientManager>();
            // The client is leased only for the update and released before the comparison begins.
            using (ILease<IVersionControlClient> lease = await manager.LeaseClientAsync(SourceControlModel.Link.RepositoryInfo, false, cancellationToken))
                await lease.Value.GetLatestAsync(cancellationToken);
            // The working-copy side caches its objects on first read, so without this refresh the
            // comparison would see the files as they were before the update.
            WorkingSchemaMetadataProvider.WorkingSchemaMetadata.Refresh();
            IComparisonResult result = await LogicsProvider.CompareAndGetResultAsync(WorkingSchemaMetadataProvider.WorkingSchemaMetadata.DbObjects,
                WorkingSchemaMetadataProvider.CurrentSchemaMetadata.DbObjects, WorkingSchemaMetadataProvider.NamingContext, cancellationToken, compareAction);
            // Equal objects get no row and so can never be applied.
            List<SourceControlRevisionItem> rows = result.ComparisonObjects.Where(o => o.State != ComparisonState.Equal).Select(o => new SourceControlRevisionItem(o)).ToList();
            RevisionClassifier.Classify(rows, WorkingSchemaMetadataProvider.BaseSchemaMetadata.DbObjects, WorkingSchemaMetadataProvider.NamingContext, false);
            // Keys match case-insensitively, so a requested row named "T1" picks out a result row
            // named "t1" of the same type.
            HashSet<string> chosen = items == null ? null : new HashSet<string>(items.Select(GetKey), StringComparer.OrdinalIgnoreCase);
            // Every object, equal ones too, is cleared first, so only the rows marked below reach
            // the synchronization script.
            foreach (IComparisonObject obj in result.ComparisonObjects)
                obj.IncludeInScript = false;
            foreach (SourceControlRevisionItem row in rows)
            {
                // With no list, only rows classified RemoteChangedLocalUnlinked apply; with a
                // list, any row whose key matches applies, whatever its state.
                bool apply = chosen == null ? row.ChangeState == SourceControlComparisonState.RemoteChangedLocalUnlinked : chosen.Contains(GetKey(row));
                if (!apply)
                    continue;
                row.ComparisonObject.IncludeInScript = true;
                AppliedObjects.Add((ISchemaComparisonObject)row.ComparisonObject);
            }
            // When nothing is chosen, neither the database nor the base is touched and Script
            // stays null.
            if (AppliedObjects.Count == 0)
                return;
            Script = await LogicsProvider.SynchronizeAsync(result, WorkingSchemaMetadataProvider.WorkingSchemaMetadata.DbObjects, WorkingSchemaMetadataProvider.DatabaseProvider, cancellationToken, syncAction);
            UpdateBase();
        }

        private static string GetKey(SourceControlRevisionItem item)
        {
            return item.ObjectTypeName + "\u0001" + item.Name;
        }

        /// <summary>
        /// The working copy is the comparison's source here.
        /// </summary>
        private void UpdateBase()
        {
            // Unlike the commit's writer, this records nothing and keeps folders that a deletion
            // leaves empty; only schema objects are copied.
            string folder = SourceControlModel.DatabaseFolderPath;
            foreach (SchemaComparisonObject obj in AppliedObjects.OfType<SchemaComparisonObject>())
            {
                string path = ScriptFolderUtils.GetObjectFilePath(folder, obj.ObjectType, obj.Name);
                if (obj.Source != null)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    File.WriteAllText(path, ScriptFolderUtils.GetScriptText(obj.Source.Definition), ScriptEncoding);
                }
                else if (File.Exists(path))
                    File.Delete(path);
            }
        }
    }
}
