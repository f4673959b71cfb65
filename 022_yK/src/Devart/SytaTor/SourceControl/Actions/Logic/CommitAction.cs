/*
 * Commits the chosen changes: it checks out the existing script files, writes the database's side
 * of each schema object and static-data table into the working copy while collecting one revision
 * item per changed file or emptied folder, and checks those items in with the comment. Afterwards
 * the same schema scripts are written into the base folder with nothing recorded. RevisionItems is
 * the state the write step and the check-in step share, so the write must finish first.
 */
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
    /// Writes the chosen objects' scripts from the database into the working copy (a dropped
    /// object's script is deleted, and its folder when left empty) and checks them in with the
    /// comment. The base (DF) takes the same scripts only once the check-in has gone through.
    /// </summary>
    internal class CommitAction : SourceControlAction
    {
        /// <summary>
        /// UTF-8 without a byte order mark, so rewritten scripts carry no BOM at their start.
        /// </summary>
        private static readonly Encoding ScriptEncoding = new UTF8Encoding(false);

        private readonly IList<SourceControlRevisionItem> items;
        private readonly string comment;

        /// <param name="items">Rows of the changes list, compared with the database as the source.</param>
        public CommitAction(ISourceControlModel model, SourceControlPanelModel visualModel, IEnumerable<SourceControlRevisionItem> items, string comment)
            : base(model, visualModel)
        {
            // Copied into a list so the caller's sequence is enumerated only once, however often
            // the rows are read.
            this.items = items.ToList();
            this.comment = comment;
        }

        /// <summary>
        /// Filled during the write step, one entry per added, updated or deleted file and per
        /// deleted folder; the check-in sends exactly this list.
        /// </summary>
        public IList<IRevisionItem> RevisionItems { get; } = new List<IRevisionItem>();

        public string Revision { get; private set; }

        protected override async Task ExecuteInternal(CancellationToken cancellationToken)
        {
            BaseSchemaAndDataComparisonAction writeAction = new BaseSchemaAndDataComparisonAction(Operations.Synchronize, ReferencePropertyName.Database, ReferencePropertyName.SourceFolder, CreateProgressSink());
            BaseSchemaAndDataComparisonAction checkinAction = new BaseSchemaAndDataComparisonAction(Operations.Checkin, ReferencePropertyName.SourceFolder, ReferencePropertyName.None, CreateProgressSink());
            string folder = SourceControlModel.Link.SourceFolderPath;
            IVersionControlClientManager manager = ServiceManager.Container.Resolve<IVersionControlClientManager>();
            using (ILease<IVersionControlClient> lease = await manager.LeaseClientAsync(SourceControlModel.Link.RepositoryInfo, false, cancellationToken))
            {
                // Schema rows contribute their comparison objects, while static-data rows are the
                // items themselves; a row of neither kind is left out of both lists.
                List<SchemaComparisonObject> objects = items.Select(i => i.ComparisonObject).OfType<SchemaComparisonObject>().ToList();
                List<DataRevisionItem> data = items.OfType<DataRevisionItem>().ToList();
                // Only files already on disk are checked out; scripts about to be created have
                // nothing to check out yet.
                await lease.Value.CheckOutAsync(cancellationToken, objects.Select(o => ScriptFolderUtils.GetObjectFilePath(folder, o.ObjectType, o.Name))
                    .Concat(data.Select(d => StaticDataScript.GetFilePath(folder, d.Name))).Where(File.Exists).ToList());
                // Both writers return true, so the && never skips WriteData; it only joins the two
                // writers into one step.
                await LogicsProvider.RunStepAsync(writeAction, () => WriteScripts(folder, objects) && WriteData(folder, data), cancellationToken);
                // This runs after the write step's await, so RevisionItems is complete when it is
                // handed to the check-in.
                Revision = await LogicsProvider.RunStepAsync(checkinAction, () => lease.Value.CheckInAsync(cancellationToken, RevisionItems, comment).GetAwaiter().GetResult(), cancellationToken);
                // A null list writes the base folder without adding to RevisionItems, and this
                // line is reached only after the check-in step has returned.
                WriteScripts(SourceControlModel.DatabaseFolderPath, objects, null);
            }
        }

        /// <summary>
        /// Wraps the static writer with this commit's RevisionItems and returns true to fit the
        /// step's boolean lambda.
        /// </summary>
        private bool WriteScripts(string folder, IList<SchemaComparisonObject> objects)
        {
            WriteScripts(folder, objects, RevisionItems);
            return true;
        }

        /// <summary>
        /// Each static-data table's rows as the database holds them go to its data script; a table
        /// the database no longer holds as static data loses its script.
        /// </summary>
        private bool WriteData(string folder, IList<DataRevisionItem> data)
        {
            // A file that already exists gets an Update item and a new one gets an Add. With
            // records null, an existing file is deleted, recorded, and its folder is queued for
            // cleanup, while a missing file is left alone.
            IDmlGenerator generator = WorkingSchemaMetadataProvider.Generator;
            List<string> emptied = new List<string>();
            foreach (DataRevisionItem item in data)
            {
                string path = StaticDataScript.GetFilePath(folder, item.Name);
                if (item.DatabaseRecords != null)
                {
                    bool existed = File.Exists(path);
                    StaticDataScript.Write(path, item.DatabaseRecords, generator);
                    RevisionItems.Add(VersionControlUtils.CreateRevisionItem(RevisionItemType.File, existed ? ChangeType.Update : ChangeType.Add, null, path, null));
                }
                else if (File.Exists(path))
                {
                    File.Delete(path);
                    emptied.Add(Path.GetDirectoryName(path));
                    RevisionItems.Add(VersionControlUtils.CreateRevisionItem(RevisionItemType.File, ChangeType.Delete, null, path, null));
                }
            }
            // Folders the cleanup reports are recorded as folder deletions, so the check-in
            // removes them too.
            foreach (string path in ScriptFolderUtils.CleanupScriptFolder(folder, emptied))
                RevisionItems.Add(VersionControlUtils.CreateRevisionItem(RevisionItemType.Folder, ChangeType.Delete, null, path, null));
            return true;
        }

        /// <summary>
        /// The database is the comparison's source: its side is written, and a missing one deletes
        /// the script.
        /// </summary>
        internal static void WriteScripts(string folder, IList<SchemaComparisonObject> objects, IList<IRevisionItem> revisionItems)
        {
            // With revisionItems null, as for the base folder, files are still written and deleted
            // but nothing is recorded. A new script's folder is created first, and a row whose
            // Source is null removes the file if it is present.
            List<string> emptied = new List<string>();
            foreach (SchemaComparisonObject obj in objects)
            {
                string path = ScriptFolderUtils.GetObjectFilePath(folder, obj.ObjectType, obj.Name);
                if (obj.Source != null)
                {
                    bool existed = File.Exists(path);
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    File.WriteAllText(path, ScriptFolderUtils.GetScriptText(obj.Source.Definition), ScriptEncoding);
                    revisionItems?.Add(VersionControlUtils.CreateRevisionItem(RevisionItemType.File, existed ? ChangeType.Update : ChangeType.Add, null, path, null));
                }
                else if (File.Exists(path))
                {
                    File.Delete(path);
                    emptied.Add(Path.GetDirectoryName(path));
                    revisionItems?.Add(VersionControlUtils.CreateRevisionItem(RevisionItemType.File, ChangeType.Delete, null, path, null));
                }
            }
            foreach (string path in ScriptFolderUtils.CleanupScriptFolder(folder, emptied))
                revisionItems?.Add(VersionControlUtils.CreateRevisionItem(RevisionItemType.Folder, ChangeType.Delete, null, path, null));
        }
    }
}
