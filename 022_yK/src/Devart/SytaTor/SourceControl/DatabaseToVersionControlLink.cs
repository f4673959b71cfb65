using System;
using System.Collections.Generic;
using Devart.ComponentModel;
using Devart.SytaTor.VersionControl;
using Devart.Shell;
using ArgumentUt = Devart.ComponentModel.Argument;

namespace Devart.SytaTor.SourceControl
{
    /// <summary>
    /// Runtime link between a database connection and a repository. It caches its connection
    /// support until the connection model changes.
    /// </summary>
    internal class DatabaseToVersionControlLink : IDatabaseToVersionControlLink, IAboutInfo
    {
        private IDataConnectionSupport dataConnection = null;

        public DatabaseToVersionControlLink()
        {
            // This is to generate unique id.
            Id = Guid.NewGuid();
            // Default value.
            WorkflowType = DatabaseDevelopmentModelType.Monitored;
        }

        /// <summary>
        /// Gets or sets link ID.
        /// </summary>
        public Guid Id
        {
            get { return id; }
            set { id = value; }
        }
        private Guid id;

        /// <summary>
        /// Set datasource for this instance of IDatabaseToVersionControlLink.
        /// </summary>
        /// <param name="connectionModel">A connection model.</param>
        public void SetConnectionModel(IDataConnectionModel connectionModel)
        {
            ConnectionModel = connectionModel;
            // Drops the cached connection support so the next request resolves it for the new
            // model.
            dataConnection = null;
        }

        /// <summary>
        /// Returns DataConnectionSupport implementation for the database.
        /// </summary>
        /// <returns>DataConnectionSupport implementation for the database</returns>
        public IDataConnectionSupport GetDataConnectionSupport()
        {
            ArgumentUt.VerifyNotNull(ConnectionModel, "ConnectionModel");

            if (dataConnection == null)
            {
                IDataConnection sharedConnection = ServiceManager
                    .GetService<IDataConnectionService>()
                    .FindConnection(ConnectionModel, new[] { "Database" });

                dataConnection = sharedConnection != null
                    ? sharedConnection.ConnectionSupport
                    : ServiceManager.GetContainer(ConnectionModel.Provider).Resolve<IDataConnectionSupport>(ConnectionModel);
            }

            // Open is called on every request, not just the first, whether the connection is
            // cached, shared or new.
            dataConnection.Open();
            return dataConnection;
        }

        /// <summary>
        /// Get or set DataSource for this link.
        /// </summary>
        public IDataConnectionModel ConnectionModel
        {
            get { return mModel; }
            private set { mModel = value; }
        }
        private IDataConnectionModel mModel;

        /// <summary>
        /// Gets or sets the Database for this link.
        /// </summary>
        public string Database
        {
            get { return mDatabase; }
            set { mDatabase = value; }
        }
        private string mDatabase;

        /// <summary>
        /// Gets or sets the RepositoryInfo for this link.
        /// </summary>
        public IRepositoryInfo RepositoryInfo
        {
            get { return mRepositoryInfo; }
            set { mRepositoryInfo = value; }
        }
        private IRepositoryInfo mRepositoryInfo;

        /// <summary>
        /// Gets or sets the WorkflowType for this link.
        /// <see cref="DatabaseDevelopmentModelType"/>
        /// </summary>
        public DatabaseDevelopmentModelType WorkflowType
        {
            get { return mWorkflowType; }
            set { mWorkflowType = value; }
        }
        private DatabaseDevelopmentModelType mWorkflowType;

        /// <summary>
        /// Gets the SourceFolderPath for this link.
        /// </summary>
        public string SourceFolderPath => RepositoryInfo.LocalFolder;

        /// <summary>
        /// Gets or sets the list of names of objects linked to static data
        /// </summary>
        public IList<string> LinkedData { get; set; } = new List<string>();

        /// <summary>
        /// Diagnostic text. Throws if ConnectionModel has not been set.
        /// </summary>
        public string GetAboutInfo()
        {
            return String.Format("Server name: '{0}', Database: '{1}', WorkflowType: '{2}', Provider: '{3}', ID: '{4}'",
                ServiceManager
                    .GetContainer(ConnectionModel.Provider)
                    .Resolve<IConnectionModelComparer>()
                    .GetServerIdentity(ConnectionModel, null), Database, WorkflowType, ConnectionModel.Provider, Id);
        }
    }
}
