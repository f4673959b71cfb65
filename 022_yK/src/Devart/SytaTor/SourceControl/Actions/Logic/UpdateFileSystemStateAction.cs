/*
 * Extends the base state update: after the base ExecuteInternal finishes, the shared
 * CompareStateUpdater runs with this class's own UpdateDf comparison action. ConfigureLogActions
 * adds that action after the base actions, so it comes last in the log list, and it must be
 * created before ExecuteInternal uses it.
 */
using System.Collections.Generic;
using Devart.SytaTor;
using System.Threading.Tasks;

namespace Devart.SytaTor.SourceControl.Actions.Logic
{
    internal class UpdateFileSystemStateAction : UpdateStateAction
    {
        CompareStateUpdater _updater;
        private BaseSchemaAndDataComparisonAction compareFsAction;

        public UpdateFileSystemStateAction(ISourceControlModel model,
            SourceControlPanelModel visualModel, CompareStateUpdater updater)
            : base(model, visualModel)
        {
            _updater = updater;
        }

        protected override void ConfigureLogActions(List<ILogAction> actionList)
        {
            base.ConfigureLogActions(actionList);
            // Both references are None, unlike the updateDf action in CompareAndUpdateAction,
            // which names DatabaseFolder.
            compareFsAction = new BaseSchemaAndDataComparisonAction(CompareOptions.UpdateDf,
                ReferencePropertyName.None, ReferencePropertyName.None, CreateProgressSink());
            actionList.Add(compareFsAction);
        }

        protected override async Task ExecuteInternal(CompareAndSyncParams actionParams)
        {
            // Awaited first, so the updater only starts once the base update has finished.
            await base.ExecuteInternal(actionParams);
            await _updater.UpdateStateAsync(actionParams, compareFsAction);
        }
    }
}
