/*
 * Holds the shared state of one commit: the IoC container, the disk, local and server
 * repositories, the name converter, the database, and the tables and names picked for merging.
 * Commit steps fill and read these through properties, and the merge dictionaries are public
 * fields. The constructor resolves the name converter and creates the action handler pool, handing
 * it this same context. Dispose releases the pool and the three repositories, empties the merge
 * dictionaries and disposes every item added to Disposables. ResetDisposables can release those
 * items earlier without ending the context.
 */
using System;
using System.Collections.Generic;
using Devart.Shell;
using Devart.SytaTor;
using Devart.SytaTor.DbObjects;
using SourceControlOperations;

namespace Devart.SytaTor.SourceControl.Committing
{
    internal class CommitContext : IDisposable
    {
        private IIocContainer m_container;
        private ISourceControlTaskListener m_facade;
        private IErrorProvider m_errorProvider;
        /// <summary>
        /// Created once in the constructor. Dispose sets it to null, so a second Dispose skips it.
        /// </summary>
        private SourceControlActions.ActionHandlerPool m_serverRepository;
        private ISourceControlRepository m_diskSourceControlRepository;
        private ISourceControlRepository m_localRepository;
        private ISourceControlRepository m_serverSourceControlRepository;
        private ISchemaObjectNameConverter m_nameConverter;
        private IDatabase m_database;

        /// <summary>
        /// Dispose empties all three dictionaries. The three name lists below are not cleared
        /// there.
        /// </summary>
        public Dictionary<string, IDbTable> mergeObjects = new Dictionary<string, IDbTable>();
        public Dictionary<string, IDbTable> lMergeObjects = new Dictionary<string, IDbTable>();
        public Dictionary<string, IDbTable> tMergeObjects = new Dictionary<string, IDbTable>();

        private IList<string> m_mergeObjectNames = new List<string>();
        private IList<string> m_localMergeObjectNames = new List<string>();
        private IList<string> m_targetMergeObjectNames = new List<string>();
        /// <summary>
        /// Extra resources tied to the commit. ResetDisposables or Dispose disposes them in the
        /// order they were added.
        /// </summary>
        private IList<IDisposable> m_disposables = new List<IDisposable>();

        public CommitContext(IIocContainer container, LinkWizardModel notificationsManager)
        {
            m_container = container;
            // The pool receives this context before the name converter is resolved, so
            // NameConverter is still null while the pool's constructor runs.
            m_serverRepository = new SourceControlActions.ActionHandlerPool(notificationsManager, this);
            m_nameConverter = container.Resolve<ISchemaObjectNameConverter>();
        }

        public void Dispose()
        {
            if (m_serverRepository != null)
            {
                m_serverRepository.Dispose();
                m_serverRepository = null;
            }

            // Repositories assigned through the setters belong to the context. Each one that is
            // not null is disposed here.
            m_diskSourceControlRepository?.Dispose();
            m_serverSourceControlRepository?.Dispose();
            m_localRepository?.Dispose();

            mergeObjects.Clear();
            tMergeObjects.Clear();
            lMergeObjects.Clear();
            // Runs last, after the repositories and dictionaries have been released.
            ResetDisposables();
        }

        public void ResetDisposables()
        {
            // Disposes items in insertion order. If one throws, the loop stops and the list is not
            // cleared.
            foreach (IDisposable item in Disposables)
            {
                item.Dispose();
            }
            // Emptying the list keeps a later Dispose from disposing the same items again.
            Disposables.Clear();
        }

        public IIocContainer Container
        {
            get { return m_container; }
            private set { m_container = value; }
        }

        public ISourceControlTaskListener Facade
        {
            get { return m_facade; }
            set { m_facade = value; }
        }

        public IErrorProvider ErrorProvider
        {
            get { return m_errorProvider; }
            set { m_errorProvider = value; }
        }

        public SourceControlActions.ActionHandlerPool ServerRepository
        {
            get { return m_serverRepository; }
            private set { m_serverRepository = value; }
        }

        public ISourceControlRepository DiskSourceControlRepository
        {
            get { return m_diskSourceControlRepository; }
            set { m_diskSourceControlRepository = value; }
        }

        public ISourceControlRepository LocalRepository
        {
            get { return m_localRepository; }
            set { m_localRepository = value; }
        }

        public ISourceControlRepository ServerSourceControlRepository
        {
            get { return m_serverSourceControlRepository; }
            set { m_serverSourceControlRepository = value; }
        }

        public IList<string> MergeObjectNames
        {
            get { return m_mergeObjectNames; }
            set { m_mergeObjectNames = value; }
        }

        public IList<string> LocalMergeObjectNames
        {
            get { return m_localMergeObjectNames; }
            set { m_localMergeObjectNames = value; }
        }

        public IList<string> TargetMergeObjectNames
        {
            get { return m_targetMergeObjectNames; }
            set { m_targetMergeObjectNames = value; }
        }

        public ISchemaObjectNameConverter NameConverter
        {
            get { return m_nameConverter; }
            private set { m_nameConverter = value; }
        }

        /// <summary>
        /// The setter is private, but the list itself is open: callers register resources by adding
        /// to it.
        /// </summary>
        public IList<IDisposable> Disposables
        {
            get { return m_disposables; }
            private set { m_disposables = value; }
        }

        public IDatabase Database
        {
            get { return m_database; }
            set { m_database = value; }
        }

        /// <summary>
        /// The built engine of the document's link that the document's operations run on.
        /// </summary>
        public Actions.Logic.SourceControlEngine Engine { get; set; }
    }
}
