using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Devart.SytaTor.SourceControl.Actions.Logic
{
    /// <summary>
    /// An action whose steps are set up before it runs, in the order its log shows them, and which runs on the rows
    /// its parameters choose.
    /// </summary>
    internal abstract class LoggedSourceControlAction : SourceControlAction
    {
        private CompareAndSyncParams parameters;

        protected LoggedSourceControlAction(ISourceControlModel model, SourceControlPanelModel visualModel)
            : base(model, visualModel)
        {
        }

        /// <summary>
        /// The steps in the order of the log.
        /// </summary>
        public IList<ILogAction> LogActions { get; } = new List<ILogAction>();

        /// <summary>
        /// What the action as a whole is logged as.
        /// </summary>
        protected virtual CompareOptions DefaultCompareOptions
        {
            get { return CompareOptions.None; }
        }

        public CompareOptions Operation
        {
            get { return DefaultCompareOptions; }
        }

        public Task ExecuteAsync(CompareAndSyncParams actionParams, WorkingSchemaMetadataProvider metadataProvider)
        {
            parameters = actionParams;
            return ExecuteAsync(metadataProvider, actionParams.CancellationToken);
        }

        protected virtual void ConfigureLogActions(List<ILogAction> actionList)
        {
        }

        protected sealed override Task ExecuteInternal(CancellationToken cancellationToken)
        {
            List<ILogAction> actions = new List<ILogAction>();
            ConfigureLogActions(actions);
            LogActions.Clear();
            foreach (ILogAction action in actions)
                LogActions.Add(action);
            return ExecuteInternal(parameters ?? new CompareAndSyncParams { CancellationToken = cancellationToken });
        }

        protected abstract Task ExecuteInternal(CompareAndSyncParams actionParams);
    }
}
