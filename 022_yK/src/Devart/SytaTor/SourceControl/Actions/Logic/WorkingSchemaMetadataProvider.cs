using Devart.Shell;
using Devart.SytaTor.Compare;

namespace Devart.SytaTor.SourceControl.Actions.Logic
{
    /// <summary>
    /// The three sides of a linked database: the database itself (CurrentSchemaMetadata), the
    /// repository's working copy (WorkingSchemaMetadata) and the scripts as both last agreed
    /// (BaseSchemaMetadata, the DF folder).
    /// </summary>
    internal class WorkingSchemaMetadataProvider
    {
        public WorkingSchemaMetadataProvider(ISourceControlModel model)
        {
            IDatabaseToVersionControlLink link = model.Link;
            IDataConnectionSupport connection = link.GetDataConnectionSupport();
            DatabaseProvider = MetadataProviderFactory.CreateDatabaseProvider(ServiceManager.GetContainer(link.ConnectionModel.Provider), connection, link.Database);
            DatabaseProvider.Open();
            CurrentSchemaMetadata = new SchemaMetadata(DatabaseProvider);
            WorkingSchemaMetadata = new SchemaMetadata(new WorkingFolderMetadataProvider(link.SourceFolderPath, link.Database, connection.ServerInformation));
            BaseSchemaMetadata = new SchemaMetadata(new WorkingFolderMetadataProvider(model.DatabaseFolderPath, link.Database, connection.ServerInformation));
        }

        public IDatabaseMetadataProvider DatabaseProvider { get; }

        public string Database
        {
            get { return DatabaseProvider.SchemaName; }
        }

        /// <summary>
        /// How the server compares names.
        /// </summary>
        public IServerInformation NamingContext
        {
            get { return DatabaseProvider.ServerInformation; }
        }

        public SchemaMetadata CurrentSchemaMetadata { get; }

        public SchemaMetadata WorkingSchemaMetadata { get; }

        public SchemaMetadata BaseSchemaMetadata { get; }

        public void Refresh()
        {
            CurrentSchemaMetadata.Refresh();
            WorkingSchemaMetadata.Refresh();
            BaseSchemaMetadata.Refresh();
        }
    }
}
