/*
 * Wraps two object repositories over one data connection. The server repository is built in the
 * constructor and filled by LoadServerAsync, which returns the server root. The describe
 * repository is built lazily, filled once by DescribeAsync and reused to find and load a single
 * named root object. The activeRequests counter serializes these calls: LoadServerAsync refuses to
 * start while it is nonzero, and DescribeAsync waits until it holds the counter alone.
 * describeUsers counts DescribeAsync callers and is lowered only by ReleaseRepository, which
 * disposes the describe repository once both counters reach zero.
 */
using Devart.SytaTor;
using Devart.SytaTor.Repository;
using Devart.Shell;
using Devart.Shell.Common;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
namespace App.ObjectRepository
{
    internal sealed class ObjectRepositoryController : IDisposable, ICategorizedErrorHandler
    {
        /// <summary>
        /// Built once in the constructor and used only by LoadServerAsync; Dispose releases it.
        /// </summary>
        private IObjectRepository serverRepository;
        private object syncRoot = new object();
        /// <summary>
        /// Raised once for each DescribeAsync that gets through the lock and lowered only in
        /// ReleaseRepository, both under syncRoot; IsBusy reads it.
        /// </summary>
        private int describeUsers;
        /// <summary>
        /// Null until the first DescribeAsync, and null again after ReleaseRepository frees it or
        /// after no server model is found.
        /// </summary>
        private IObjectRepository describeRepository;
        /// <summary>
        /// Zero when idle; LoadServerAsync sets it to 1, and DescribeAsync raises it by one for as
        /// long as it runs.
        /// </summary>
        private int activeRequests;
        private IDataConnectionSupport dataConnection;
        private IIocContainer iocContainer;
        /// <summary>
        /// Initialize a new instance of the <see cref="ObjectRepositoryController"/> class.
        /// </summary>
        /// <param name="iocContainer">Container that resolves the repository services.</param>
        /// <param name="dataConnection">Initialized connection</param>
        public ObjectRepositoryController(IIocContainer iocContainer, IDataConnectionSupport dataConnection)
        {
            // Only the wrapper is checked here; its inner DataConnection is checked when the
            // server is loaded.
            if (dataConnection == null)
                throw new InvalidOperationException("The connection is not specified.");
            this.iocContainer = iocContainer;
            this.dataConnection = dataConnection;
            // The data source, mapper and reader provider are resolved with the same names that
            // DescribeAsync uses, so both repositories read the server the same way.
            var dataSource = iocContainer.Resolve<IDbObjectSourceConnection>("Server", dataConnection,
                string.Empty);
            RepositoryOptions repositoryOptions = new RepositoryOptions(dataSource);
            // Routes the repository's errors to ProcessException below.
            repositoryOptions.ErrorHandler = this;
            repositoryOptions.DetectDependencies = true;
            this.serverRepository = Devart.Shell.IocContainerExtentions.Resolve<IObjectRepository>(iocContainer,
                repositoryOptions);
            var mapper = Devart.Shell.IocContainerExtentions.Resolve<IServerObjectMapper>(iocContainer, dataSource);
            mapper.ReaderProvider = iocContainer.Resolve<IServerReaderProvider>("DocumenterReaderProvider");
            this.serverRepository.Mapper = mapper;
        }

        /// <summary>
        /// Gets the DataConnection.
        /// </summary>
        public IDataConnectionSupport DataConnection
        {
            get
            {
                return this.dataConnection;
            }
        }

        /// <summary>
        /// Gets True value, if the processing of the request was not completed.
        /// </summary>
        public bool IsBusy
        {
            get
            {
                // Also true while any DescribeAsync caller has not yet called ReleaseRepository,
                // even when no request is running.
                return this.activeRequests > 0 || this.describeUsers > 0;
            }
        }

        /// <summary>
        /// Loads metadata.
        /// </summary>
        /// <param name="progress">Progress object.</param>
        /// <returns>The server.</returns>
        public async Task<IDbObjectModel> LoadServerAsync(IProgress progress)
        {
            // Exchange writes 1 and returns the old value. A call made while a load or a describe
            // holds the counter gets 1 back and fails, leaving the counter at 1 for the running
            // request.
            if (1 == Interlocked.Exchange(ref this.activeRequests, 1))
            {
                var alreadyRunningException = new AlreadyRunningException();
                progress.SetMessage(alreadyRunningException);
                throw alreadyRunningException;
            }

            // This throws after the flag is set and outside the finally block, so activeRequests
            // is cleared here before throwing.
            if (this.dataConnection.DataConnection == null)
            {
                var invalidOperationException = new InvalidOperationException(
                    DocumenterSR.ErrorConnectionNotSpecified);
                progress.SetMessage(invalidOperationException);
                Interlocked.Exchange(ref this.activeRequests, 0);
                throw invalidOperationException;
            }

            try
            {
                // The finally block below only covers the steps after the fill, so a failed fill
                // clears activeRequests in the catch.
                await this.serverRepository.FillAsync(progress);
            }
            catch (DbException exception)
            {
                Interlocked.Exchange(ref this.activeRequests, 0);
                // The error is shown before it is rethrown; the null-conditional skips the display
                // when no message service is available.
                ServiceManager.Messages?.ShowError(null, exception);
                throw;
            }

            try
            {
                progress.CancellationToken.ThrowIfCancellationRequested();
                // First throws if the filled repository holds no server root.
                IDbObjectModel result = this.serverRepository.GetRootObjects(DbObjectType.Server).First();
                return result;
            }
            finally
            {
                Interlocked.Exchange(ref this.activeRequests, 0);
            }
        }

        /// <summary>
        /// Describe. 
        /// </summary>
        /// <param name="rootObject">Name Object</param>
        /// <param name="rootObjectType">Type object</param>
        /// <param name="progress">Progress component</param>
        /// <returns>The model from <paramref name="rootObjectType"/></returns>
        public async Task<IDbObjectModel> DescribeAsync(string rootObject, DbObjectType rootObjectType,
            IProgress progress)
        {
            Tracer.WriteInfoLine("ObjectRepositoryController.DescribeAsync started");
            try
            {
                // Increment returns the new count. A result of 1 means this call now holds the
                // counter alone; any higher result is undone and retried after a 500 ms sleep run
                // on a separate task, so the caller's thread is not blocked while it waits.
                while (Interlocked.Increment(ref this.activeRequests) > 1)
                {
                    Interlocked.Decrement(ref this.activeRequests);
                    await Task.Factory.StartNew(() => Thread.Sleep(500));
                }

                bool needFill = false;
                // The check and the creation happen under syncRoot, so concurrent callers build at
                // most one describe repository. describeUsers is raised under the same lock that
                // ReleaseRepository takes.
                lock (this.syncRoot)
                {
                    if (this.describeRepository == null)
                    {
                        var dataSource = this.iocContainer.Resolve<IDbObjectSourceConnection>("Server",
                            this.dataConnection,
                            string.Empty);
                        RepositoryOptions repositoryOptions = new RepositoryOptions(dataSource);
                        repositoryOptions.ErrorHandler = this;
                        repositoryOptions.DetectDependencies = true;
                        this.describeRepository = Devart.Shell.IocContainerExtentions.Resolve<IObjectRepository>(
                            this.iocContainer,
                            repositoryOptions);
                        var mapper = Devart.Shell.IocContainerExtentions.Resolve<IServerObjectMapper>(this.iocContainer,
                            dataSource);
                        mapper.ReaderProvider = this.iocContainer.Resolve<IServerReaderProvider>("DocumenterReaderProvider");
                        this.describeRepository.Mapper = mapper;
                        needFill = true;
                    }

                    this.describeUsers++;
                }

                if (needFill)
                {
                    // Only the call that created the repository fills it, without progress
                    // reporting; later calls reuse the filled model.
                    await this.describeRepository.FillAsync(null);
                }

                progress.CancellationToken.ThrowIfCancellationRequested();
                var allServer = this.describeRepository.GetRootObjects(DbObjectType.Server);
                if (allServer.Count == 0)
                {
                    // Dropping the empty repository makes the next call build and fill a new one.
                    this.describeRepository = null;
                    throw new MessageException(string.Format(DocumenterSR.ErrorServerModelNotFound, rootObject));
                }

                var server = allServer.First();
                var allRootObjects = server.Members.GetMembersOfType(rootObjectType);
                var schemaObjectNameProvider = Devart.Shell.IocContainerExtentions.Resolve<ISchemaObjectNameConverter>(this.iocContainer);
                IDbObjectModel rootItem = null;
                for (int i = 0; i < allRootObjects.Count; i++)
                {
	                // Matches by Name or by UID with ordinal, case-sensitive comparison, and the
	                // first match wins. For example, rootObject "Sales" finds an object named
	                // Sales but not one named sales.
	                if (String.Equals(allRootObjects[i].Name, rootObject, StringComparison.Ordinal)
	                    || String.Equals(allRootObjects[i].UID, rootObject, StringComparison.Ordinal))
	                {
		                rootItem = allRootObjects[i];
		                rootItem.Name = allRootObjects[i].Name;
		                break;
	                }
                }

                if (rootItem == null)
                {
                    throw new MessageException(string.Format(DocumenterSR.ErrorDatabaseModelNotFound,
                        rootObject));
                }

                // Runs LoadUpAsync on the chosen object only, reporting to progress, before that
                // object is returned.
                await this.describeRepository.LoadUpAsync(new List<ModelLoadUpInfo> { new ModelLoadUpInfo(rootItem) }, progress);

                progress.CancellationToken.ThrowIfCancellationRequested();

                return rootItem;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception)
            {
                // If cancellation has been requested, this check throws OperationCanceledException
                // in place of the original error.
                progress.CancellationToken.ThrowIfCancellationRequested();
                throw;
            }
            finally
            {
                // Undoes the increment that was kept when the wait loop exited, whether the call
                // succeeds, fails or is cancelled.
                Interlocked.Decrement(ref this.activeRequests);
            }
        }

        /// <summary>
        /// Dispose.
        /// </summary>
        public void Dispose()
        {
            // Both repositories are disposed and their fields nulled, so a second Dispose call
            // does nothing.
            if (this.serverRepository != null)
            {
                this.serverRepository.Dispose();
                this.serverRepository = null;
            }

            if (this.describeRepository != null)
            {
                this.describeRepository.Dispose();
                this.describeRepository = null;
            }
        }

        /// <summary>
        /// Close describe connection.
        /// </summary>
        internal void ReleaseRepository()
        {
            lock (this.syncRoot)
            {
                // Each call undoes one describeUsers increment. The describe repository is
                // disposed only when no request is running and no describer remains, so a later
                // DescribeAsync builds and fills it again.
                this.describeUsers--;
                if (this.describeRepository != null && this.activeRequests == 0 && this.describeUsers == 0)
                {
                    this.describeRepository.Dispose();
                    this.describeRepository = null;
                }
            }
        }

        bool ICategorizedErrorHandler.ProcessException(Exception exception, ErrorCategory category)
        {
            // Database errors, invalid-operation errors and null-reference errors from System.Data
            // go to IsRecoverable with true, which yields false for each of them. A
            // MessageException yields true unless the connection reports it as fatal, and any
            // other exception yields false.
            if (exception is DbException)
            {
                return this.IsRecoverable(exception, true);
            }

            if (exception is System.InvalidOperationException)
            {
                return this.IsRecoverable(exception, true);
            }

            if (exception is NullReferenceException)
            {
                return exception.Source == "System.Data" && this.IsRecoverable(exception, true);
            }

            return exception is MessageException && this.IsRecoverable(exception, false);
        }

        private bool IsRecoverable(Exception exception, bool returnValue)
        {
            // With returnValue true, the result is false for any non-null exception. With false,
            // it is true only when IsFatalError does not flag the exception. A null exception
            // always gives true.
            return exception == null || !(this.dataConnection.IsFatalError(exception) || returnValue);
        }
    }
}
