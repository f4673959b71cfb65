using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Devart.SytaTor.Compare;

namespace Devart.SytaTor.SourceControl.Actions.Logic
{
    /// <summary>
    /// Moves the base (DF) on once the database and the working copy agree on rows of the changes list: the base
    /// takes the working copy's script of each (its object script or its data script), or loses its own where the
    /// working copy has none.
    /// </summary>
    internal class CompareStateUpdater
    {
        private readonly ISourceControlModel model;

        public CompareStateUpdater(ISourceControlModel model)
        {
            this.model = model;
        }

        public Task UpdateStateAsync(CompareAndSyncParams actionParams, BaseSchemaAndDataComparisonAction action)
        {
            return LogicsProvider.RunStepAsync(action, () =>
            {
                foreach (SourceControlRevisionItem item in (actionParams.Revisions ?? model.ComparedDatabaseRevisions).ToList())
                {
                    if (item is DataRevisionItem)
                        CopyToBase(StaticDataScript.GetFilePath(model.Link.SourceFolderPath, item.Name), StaticDataScript.GetFilePath(model.DatabaseFolderPath, item.Name));
                    else
                        CopyToBase(ScriptFolderUtils.GetObjectFilePath(model.Link.SourceFolderPath, item.ObjectTypeName, item.Name), ScriptFolderUtils.GetObjectFilePath(model.DatabaseFolderPath, item.ObjectTypeName, item.Name));
                }
                return true;
            }, actionParams.CancellationToken);
        }

        internal static void CopyToBase(string workingCopy, string baseFile)
        {
            if (File.Exists(workingCopy))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(baseFile));
                File.Copy(workingCopy, baseFile, true);
            }
            else if (File.Exists(baseFile))
                File.Delete(baseFile);
        }
    }
}
