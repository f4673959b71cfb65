#nullable enable
namespace SourceControlOperations
{
    using Devart.SytaTor;
    using Devart.SytaTor.Controls;
    using Devart.Shell.Common;
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Base for background jobs: runs ExecuteCoreAsync, traces start, end, failure and duration,
    /// and reports each state change to the progress listener.
    /// </summary>
    internal abstract class SourceControlTask: IDisposable
    {
        private bool disposed;

        public SourceControlTask(LinkWizardModel model, Devart.SytaTor.SourceControl.Committing.CommitContext sourceControlCommandContext)
        {
            SourceControlModel = model;
            CommandContext = sourceControlCommandContext;
        }

        protected abstract Task ExecuteCoreAsync(CancellationToken cancellationToken);

        public void Dispose()
        {
            // Dispose(true) runs at most once, however often Dispose is called.
            if (!disposed)
                Dispose(true);
            disposed = true;
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        protected LinkWizardModel SourceControlModel { get; private set; } = null!;

        protected Devart.SytaTor.SourceControl.Committing.CommitContext CommandContext { get; private set; } = null!;

        protected SourceControlActions.OperationStep ProgressState { get; private set; } = null!;

        public async Task ExecuteAsync(CancellationToken cancellationToken, ISourceControlTask taskInfo)
        {
            // Checked before ProgressState is set, so a job cancelled before it starts reports no
            // state at all.
            cancellationToken.ThrowIfCancellationRequested();
            // Must be set before the first ReportState, which writes into this object.
            ProgressState = (SourceControlActions.OperationStep)taskInfo;
            this.ReportState(TaskState.InProgress);
            try
            {
                Tracer.WriteInfoLine("{0} is started", new object[] {SourceControlActions.SourceControlTextHelper.GetTaskInfoText(taskInfo)});
                // The duration is traced when the handle is disposed, so it is written on failure
                // as well as on success.
                using (new PerformanceHandle(delegate (int length)
                {
                    Tracer.WriteInfoLine(string.Format("<<<<<< Performance trace >>>>>> {0} duration: {1}", SourceControlActions.SourceControlTextHelper.GetTaskInfoText(taskInfo), length), new object[] {false});
                }))
                    await this.ExecuteCoreAsync(cancellationToken);
                Tracer.WriteInfoLine("{0} is done", new object[] {SourceControlActions.SourceControlTextHelper.GetTaskInfoText(taskInfo)});
                this.ReportState(TaskState.Completed);
            }
            catch(Exception ex)
            {
                Tracer.WriteInfoLine("{0} is failed with {1}", new object[] {SourceControlActions.SourceControlTextHelper.GetTaskInfoText(taskInfo), ex.Message});
                this.ReportState(TaskState.Faulted, ex);
                // Rethrown after Faulted is reported, so the caller still sees the failure.
                throw;
            }
        }

        protected void ReportState(TaskState state, Exception? exception = null)
        {
            ISourceControlTaskListener progressListener = CommandContext.Facade;
            // With no listener, the state and exception are not written into ProgressState either.
            if (progressListener != null)
            {
                ProgressState.SetTaskState(state);
                ProgressState.SetException(exception);
                progressListener.OnTaskProgress(ProgressState);
            }
        }
    }
}
