/*
 * Re-reads the database side of the comparison after an operation has changed it.
 * ConfigureLogActions creates the logged refresh step and keeps it in a field. ExecuteInternal
 * hands that same step to the compare-state update, so configuration has to run first or a null
 * step is passed.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Devart.SytaTor.SourceControl.Actions.Logic
{
    /// <summary>
    /// Reads the database again (its objects and its static data), as an operation that changed it leaves it.
    /// </summary>
    internal class UpdateStateAction : LoggedSourceControlAction
    {
        private BaseSchemaAndDataComparisonAction refreshRepositoryAction;

        public UpdateStateAction(ISourceControlModel model, SourceControlPanelModel visualModel)
            : base(model, visualModel)
        {
        }

        protected override void ConfigureLogActions(List<ILogAction> actionList)
        {
            // Passes Database as the first reference and None as the second, and reports through a
            // new progress sink.
            refreshRepositoryAction = new BaseSchemaAndDataComparisonAction(Operations.RefreshRepository, ReferencePropertyName.Database, ReferencePropertyName.None, CreateProgressSink());
            actionList.Add(refreshRepositoryAction);
        }

        protected override Task ExecuteInternal(CompareAndSyncParams actionParams)
        {
            return LogicsProvider.UpdateCompareStateAsync(ReferencePropertyName.Database, WorkingSchemaMetadataProvider.NamingContext, actionParams.CancellationToken, refreshRepositoryAction);
        }
    }
}
