using System;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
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
        private readonly ISourceControlModel model;
        private IDictionary<string, TableRecords> sourceDataTables;
        private IDictionary<string, TableRecords> targetDataTables;
        private IDictionary<string, TableRecords> baseDataTables;

        public WorkingSchemaMetadataProvider(ISourceControlModel model)
        {
            this.model = model;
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
            RefreshData();
        }

        /// <summary>
        /// The container of the linked database's server type.
        /// </summary>
        public IIocContainer VersionControlDatabase
        {
            get { return ServiceManager.GetContainer(model.Link.ConnectionModel.Provider); }
        }

        /// <summary>
        /// The static data of the database: the rows of the tables the link names (LinkedData) that the database has.
        /// </summary>
        public IDictionary<string, TableRecords> SourceDataTables
        {
            get { return sourceDataTables ?? (sourceDataTables = ReadDatabaseData()); }
        }

        /// <summary>
        /// The static data of the working copy: the rows of its data scripts.
        /// </summary>
        public IDictionary<string, TableRecords> TargetDataTables
        {
            get { return targetDataTables ?? (targetDataTables = ReadFolderData(model.Link.SourceFolderPath, WorkingSchemaMetadata)); }
        }

        /// <summary>
        /// The static data as the database and the working copy last agreed on it (the base's data scripts).
        /// </summary>
        public IDictionary<string, TableRecords> BaseDataTables
        {
            get { return baseDataTables ?? (baseDataTables = ReadFolderData(model.DatabaseFolderPath, BaseSchemaMetadata)); }
        }

        public IEnumerable<string> SourceDataNames
        {
            get { return SourceDataTables.Keys; }
        }

        public IEnumerable<string> TargetDataNames
        {
            get { return TargetDataTables.Keys; }
        }

        public IDmlGenerator Generator
        {
            get { return CompareExtentions.GetComparisonContainer(VersionControlDatabase).Resolve<IDmlGenerator>(); }
        }

        public IList<SchemaObjectDefinition> GetObjects(ReferencePropertyName side)
        {
            return GetSchemaMetadata(side).DbObjects;
        }

        public IDictionary<string, TableRecords> GetDataTables(ReferencePropertyName side)
        {
            switch (side)
            {
                case ReferencePropertyName.Database:
                    return SourceDataTables;
                case ReferencePropertyName.SourceFolder:
                    return TargetDataTables;
                case ReferencePropertyName.DatabaseFolder:
                    return BaseDataTables;
                default:
                    throw new ArgumentOutOfRangeException(nameof(side));
            }
        }

        public SchemaMetadata GetSchemaMetadata(ReferencePropertyName side)
        {
            switch (side)
            {
                case ReferencePropertyName.Database:
                    return CurrentSchemaMetadata;
                case ReferencePropertyName.SourceFolder:
                    return WorkingSchemaMetadata;
                case ReferencePropertyName.DatabaseFolder:
                    return BaseSchemaMetadata;
                default:
                    throw new ArgumentOutOfRangeException(nameof(side));
            }
        }

        /// <summary>
        /// Forgets the static data read, so the next use reads each side again.
        /// </summary>
        public void RefreshData()
        {
            sourceDataTables = null;
            targetDataTables = null;
            baseDataTables = null;
        }

        /// <summary>
        /// The database's rows of the table in the terms a data script holds them; null when the database has no such table.
        /// </summary>
        public TableRecords ReadDatabaseRecords(string tableName)
        {
            string table = DatabaseProvider.GetTableNames().FirstOrDefault(t => NameComparer.Equals(t, tableName));
            return table == null ? null : StaticDataScript.Normalize(DatabaseProvider.ReadRecords(table), Generator);
        }

        private StringComparer NameComparer
        {
            get { return NamingContext != null && NamingContext.IsDatabaseNameCaseSensitive ? StringComparer.Ordinal : StringComparer.OrdinalIgnoreCase; }
        }

        private IDictionary<string, TableRecords> ReadDatabaseData()
        {
            Dictionary<string, TableRecords> tables = new Dictionary<string, TableRecords>(NameComparer);
            if (model.Link.LinkedData == null || model.Link.LinkedData.Count == 0)
                return tables;
            ISchemaObjectNameConverter names = VersionControlDatabase.Resolve<ISchemaObjectNameConverter>();
            IDmlGenerator generator = Generator;
            HashSet<string> linked = new HashSet<string>(model.Link.LinkedData.Select(n => names.Validate(n, ValidateOptions.RemoveQuotes)), NameComparer);
            foreach (string table in DatabaseProvider.GetTableNames().Where(linked.Contains))
                tables[table] = StaticDataScript.Normalize(DatabaseProvider.ReadRecords(table), generator);
            return tables;
        }

        /// <summary>
        /// A folder's data scripts; a table's key is the one its table script names, else the database's table's.
        /// </summary>
        private IDictionary<string, TableRecords> ReadFolderData(string folder, SchemaMetadata tables)
        {
            Dictionary<string, TableRecords> data = new Dictionary<string, TableRecords>(NameComparer);
            foreach (string name in StaticDataScript.GetTableNames(folder))
            {
                SchemaObjectDefinition table = tables.DbObjects.FirstOrDefault(o => o.ObjectType == "Table" && NameComparer.Equals(o.Name, name))
                    ?? CurrentSchemaMetadata.DbObjects.FirstOrDefault(o => o.ObjectType == "Table" && NameComparer.Equals(o.Name, name));
                data[name] = StaticDataScript.Read(StaticDataScript.GetFilePath(folder, name), name, StaticDataScript.GetKeyColumns(table?.Text));
            }
            return data;
        }
    }
}
