/*
 * Base of the source-control operations. A run first sets up the working metadata provider,
 * building a new one on a pool thread unless one is passed in. It then creates a LogicsProvider
 * that uses this provider as its sides, and only then calls the subclass's ExecuteInternal, which
 * relies on both.
 */
using System.Threading;
using System.Threading.Tasks;
using Devart.Shell;

namespace Devart.SytaTor.SourceControl.Actions.Logic
{
    /// <summary>
    /// An operation on a linked database. Each run reads the sides afresh (a new
    /// WorkingSchemaMetadataProvider) unless the caller hands it the sides it has just read.
    /// </summary>
    internal abstract class SourceControlAction
    {
        protected SourceControlAction(ISourceControlModel model, SourceControlPanelModel visualModel)
        {
            SourceControlModel = model;
            // Without a panel model a private one is made, so the progress sink is never null.
            VisualModel = visualModel ?? new SourceControlPanelModel();
        }

        public ISourceControlModel SourceControlModel { get; }

        public SourceControlPanelModel VisualModel { get; }

        protected internal WorkingSchemaMetadataProvider WorkingSchemaMetadataProvider { get; private set; }

        protected LogicsProvider LogicsProvider { get; private set; }

        public Task ExecuteAsync(CancellationToken cancellationToken)
        {
            return ExecuteAsync(null, cancellationToken);
        }

        public async Task ExecuteAsync(WorkingSchemaMetadataProvider metadataProvider, CancellationToken cancellationToken)
        {
            WorkingSchemaMetadataProvider = metadataProvider ?? await Task.Run(() => new WorkingSchemaMetadataProvider(SourceControlModel), cancellationToken);
            LogicsProvider = new LogicsProvider(ServiceManager.GetContainer(SourceControlModel.Link.ConnectionModel.Provider)) { Sides = WorkingSchemaMetadataProvider };
            await ExecuteInternal(cancellationToken);
        }

        protected abstract Task ExecuteInternal(CancellationToken cancellationToken);

        /// <summary>
        /// Every step of the action reports to the same panel model.
        /// </summary>
        protected IActionProgressSink CreateProgressSink()
        {
            return VisualModel;
        }
    }
}
