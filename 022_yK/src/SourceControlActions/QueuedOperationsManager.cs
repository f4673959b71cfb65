/*
 * Runs source-control operations (commit, undo, get latest, refresh, dependency lookup) one at a
 * time against a shared commit context, with cancellation. Each public async method wraps its
 * inputs in a parameters object and hands an execute function to RunExclusiveAsync.
 * RunExclusiveAsync rejects a call while another runs, attaches a fresh cancellation token, runs
 * the work on the thread pool and clears the busy flag afterwards. Subclasses supply commit,
 * get-latest and refresh work and object adding and removing; undo and dependency lookup go
 * through processors built here. Dispose and the end of a running operation coordinate under a
 * lock, so the context is disposed only once nothing runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Devart.SytaTor;
using Devart.SytaTor.Compare;
using Devart.SytaTor.SourceControl;
using Devart.Shell;
using Devart.Shell.Core.Utils;

namespace SourceControlActions
{
    internal abstract class QueuedOperationsManager : SourceControlOperations.ISourceControlEngine, IDisposable
    {
        /// <summary>
        /// True from the start of an operation until its finally block; it blocks overlapping runs
        /// and gates Cancel and DisposeContext.
        /// </summary>
        private bool isBusy;
        /// <summary>
        /// Replaced for each operation and disposed by that operation's using block when it ends.
        /// </summary>
        private CancellationTokenSource cancellationTokenSource;
        /// <summary>
        /// When set while an operation runs, that operation's finally block disposes the context,
        /// and its exceptions are swallowed instead of reported.
        /// </summary>
        private bool isDisposed;
        private SourceControlOperations.GetDependenciesOperation dependenciesProcessor;
        private UndoOperation undoProcessor;
        private IIocContainer container;
        private SourceControlOperations.LinkWizardModel state;
        private Devart.SytaTor.SourceControl.Committing.CommitContext context;
        protected abstract Task ExecuteGetLatest(OperationParameters parameters);
        protected abstract Task ExecuteRefresh(OperationParameters parameters);
        protected abstract Task ExecuteCommit(OperationParameters parameters);
        protected abstract void OnAddObjects(IEnumerable<ComparisonObjectTreeNode> objects);
        protected abstract void OnRemoveObjects(IEnumerable<ComparisonObjectTreeNode> objects);
        /// <summary>
        /// Lets Dispose and the end of an operation read isBusy and isDisposed together when
        /// deciding which of them disposes the context.
        /// </summary>
        private object syncRoot = new object();

        protected QueuedOperationsManager(IIocContainer container, SourceControlOperations.LinkWizardModel state)
        {
            SetContainer(container);
            SetState(state);
            // The context must exist before the registrations and processors below, because each
            // of them uses it.
            SetContext(new Devart.SytaTor.SourceControl.Committing.CommitContext(container, state));
            // Registers handler types for the two dependency task kinds in the context's server
            // repository before the dependency processor is built from that context.
            GetContext().ServerRepository.Register(SourceControlOperations.SourceControlTaskType.BuildDependencies, typeof(DependenciesHandler), 3);
            GetContext().ServerRepository.Register(SourceControlOperations.SourceControlTaskType.GetAdditionalDependencies, typeof(GetAdditionalDependencies), 1);
            dependenciesProcessor = new SourceControlOperations.GetDependenciesOperation(state, GetContext());
            undoProcessor = new UndoOperation(GetState(), GetContext());
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// With disposing true, the context is disposed under the lock; if an operation is running,
        /// DisposeContext skips it and RunExclusiveAsync disposes it when the operation finishes.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                lock (syncRoot)
                {
                    DisposeContext();
                    isDisposed = true;
                }
            }
            else
            {
                isDisposed = true;
            }
        }

        /// <summary>
        /// Stored as the context's Facade, so the listener is shared with everything that holds the
        /// same CommitContext.
        /// </summary>
        public SourceControlOperations.ISourceControlTaskListener Listener
        {
            get
            {
                return GetContext().Facade;
            }
            set
            {
                GetContext().Facade = value;
            }
        }

        public IErrorProvider GetErrorProvider()
        {
            return GetContext().ErrorProvider;
        }

        public void SetErrorProvider(IErrorProvider errorProvider)
        {
            GetContext().ErrorProvider = errorProvider;
        }

        protected IIocContainer GetContainer()
        {
            return container;
        }

        private void SetContainer(IIocContainer value)
        {
            container = value;
        }

        protected SourceControlOperations.LinkWizardModel GetState()
        {
            return state;
        }

        private void SetState(SourceControlOperations.LinkWizardModel value)
        {
            state = value;
        }

        protected Devart.SytaTor.SourceControl.Committing.CommitContext GetContext()
        {
            return context;
        }

        private void SetContext(Devart.SytaTor.SourceControl.Committing.CommitContext value)
        {
            context = value;
        }

        /// <summary>
        /// Like the other public operations, this throws InvalidOperationException while another
        /// operation runs instead of waiting for it.
        /// </summary>
        public Task CommitAsync(IEnumerable<ComparisonObjectTreeNode> objects, string comment)
        {
            return RunExclusiveAsync(ExecuteCommit, new CommitParameters(objects, comment));
        }

        public Task UndoAsync(IEnumerable<ComparisonObjectTreeNode> objects)
        {
            return RunExclusiveAsync(ExecuteUndo, new UndoParameters(objects));
        }

        public Task GetLatestAsync(IEnumerable<ComparisonObjectTreeNode> objects)
        {
            return RunExclusiveAsync(ExecuteGetLatest, new GetLatestParameters(objects));
        }

        public async Task<ICollection<ISchemaComparisonObject>> GetDependenciesAsync(IEnumerable<ComparisonObjectTreeNode> includedObjects, SourceControlOperations.SourceControlOperation algorithmType)
        {
            dependenciesProcessor.Operation = algorithmType;
            // The empty list is filled by the dependency processor during the run and becomes the
            // result.
            DependenciesParameters parameters = new DependenciesParameters(includedObjects, new List<ISchemaComparisonObject>());
            await RunExclusiveAsync(ExecuteGetDependencies, parameters);
            // Reached only when the run succeeds; a failure propagates to the caller instead.
            return parameters.GetComparisonObjects();
        }

        /// <summary>
        /// Keeps entries whose key has ObjectType "Table" by ordinal comparison and maps each
        /// converted table name to the set of converted names it depends on. For example, three
        /// DependencyInfo entries, two naming the same object, give a set of two names. Two tables
        /// converting to the same name make ToDictionary throw ArgumentException.
        /// </summary>
        public IDictionary<string, HashSet<string>> GetTableDependencies(IDictionary<IDbObject, IList<DependencyInfo>> dependencies)
        {
            return dependencies.Where(delegate (KeyValuePair<IDbObject, IList<DependencyInfo>> pair)
            {
                return pair.Key.ObjectType == "Table";
            }).ToDictionary(delegate (KeyValuePair<IDbObject, IList<DependencyInfo>> pair)
            {
                return DataComparisonUtils.GetObjectName(pair.Key, GetContext().NameConverter);
            }, delegate (KeyValuePair<IDbObject, IList<DependencyInfo>> pair)
            {
                return new HashSet<string>(pair.Value.Select(delegate (DependencyInfo dependency)
                {
                    return DataComparisonUtils.GetObjectName(dependency.DependsOn, GetContext().NameConverter);
                }));
            });
        }

        public async Task RefreshAsync()
        {
            try
            {
                await RunExclusiveAsync(ExecuteRefresh, new RefreshParameters());
            }
            catch
            {
                GetState().GetDeletedObjects()?.Clear();
                GetState().GetNewObjects()?.Clear();
                GetState().GetModifiedObjects()?.Clear();
                throw;
            }
        }

        /// <summary>
        /// Unlike Cancel, this does nothing when no operation is running.
        /// </summary>
        public void CancelIfBusy()
        {
            if (isBusy)
            {
                Cancel();
            }
        }

        public void Cancel()
        {
            if (!isBusy)
            {
                // Cancelling while idle is treated as a caller error.
                throw new InvalidOperationException();
            }
            CancelCurrentOperation();
        }

        public void AddObjects(IEnumerable<ComparisonObjectTreeNode> objects)
        {
            OnAddObjects(objects);
        }

        public void RemoveObjects(IEnumerable<ComparisonObjectTreeNode> objects)
        {
            OnRemoveObjects(objects);
        }

        protected Task ExecuteUndo(OperationParameters parameters)
        {
            return undoProcessor.RunAsync(parameters, new OperationStep(SourceControlOperations.SourceControlOperation.Undo, SourceControlOperations.SourceControlLocation.DatabaseFolder, SourceControlOperations.SourceControlLocation.Database));
        }

        private Task ExecuteGetDependencies(OperationParameters parameters)
        {
            return dependenciesProcessor.RunAsync(parameters, new OperationStep(SourceControlOperations.SourceControlOperation.GetDependencies, SourceControlOperations.SourceControlLocation.None, SourceControlOperations.SourceControlLocation.None));
        }

        private void CancelCurrentOperation()
        {
            if (isBusy)
            {
                // This only signals the token; the operation stops only where the running action
                // observes it.
                cancellationTokenSource.Cancel();
            }
        }

        /// <summary>
        /// Runs one operation at a time: it fails fast when busy, and otherwise owns the token
        /// source for the length of the run.
        /// </summary>
        private async Task RunExclusiveAsync(Func<OperationParameters, Task> action, OperationParameters actionParams)
        {
            if (isBusy)
            {
                throw new InvalidOperationException("Is busy.");
            }
            // A new source for each run, so cancelling one operation leaves the next unaffected.
            cancellationTokenSource = new CancellationTokenSource();
            using (cancellationTokenSource)
            {
                isBusy = true;
                try
                {
                    // The token is attached before the work starts, so the action can observe it
                    // from its first step.
                    actionParams.SetCancellationToken(cancellationTokenSource.Token);
                    // Task.Run moves even the synchronous start of the action off the caller's
                    // thread.
                    await Task.Run(async delegate
                        {
                            await action(actionParams);
                        });
                }
                catch (Exception ex)
                {
                    // After disposal, failures are swallowed and the task completes normally;
                    // otherwise the error provider is given the exception and the exception is
                    // rethrown.
                    if (!isDisposed)
                    {
                        TaskUtils.HandleException(ex, GetErrorProvider(), this);
                        throw;
                    }
                }
                finally
                {
                    // Clearing isBusy under the same lock as Dispose means the context is disposed
                    // either by Dispose or here, never skipped.
                    lock (syncRoot)
                    {
                        isBusy = false;
                        if (isDisposed)
                        {
                            // Completes a Dispose that was called while this operation was
                            // running.
                            DisposeContext();
                        }
                    }
                }
            }
        }

        private void DisposeContext()
        {
            // Skipped while busy and once the context is null, so across these callers the context
            // is disposed at most once.
            if (GetContext() != null && !isBusy)
            {
                GetContext().Dispose();
                SetContext(null);
            }
        }
    }
}
