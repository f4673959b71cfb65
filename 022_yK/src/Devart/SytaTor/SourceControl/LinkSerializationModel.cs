/*
 * Holds one link in a form the XML serializer can write, and rebuilds a live link from it in
 * ToLink. The connection can be stored in two ways: as a ConnectionModelSerializer, which the link
 * constructor always fills, or as Provider plus ConnectionString, which only ToLink reads. Version
 * controls two choices when reading: whether password values in ConnectionString are decoded, and
 * whether the older ObsoloeteSdLinkList is converted into LinkedData. The link constructor always
 * writes CurrentVersion and never fills Provider, ConnectionString or ObsoloeteSdLinkList.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Text;
using Devart.ComponentModel;
using Devart.SytaTor;
using Devart.SytaTor.VersionControl;
using Devart.SytaTor.VersionControl.Serialization;
using Devart.Shell;
using Devart.Shell.Core;
using ArgumentUt = Devart.ComponentModel.Argument;

namespace Devart.SytaTor.SourceControl
{
    [Serializable]
    public class LinkSerializationModel
    {
        public const int CurrentVersion = 2;
        public const int ValidatedSDListVersion = 2;
        /// <summary>
        /// Connection string keys whose values are stored as Base64 and decoded by
        /// DecryptConnectionString. DbConnectionStringBuilder matches keys without regard to case,
        /// so "PWD" is matched too.
        /// </summary>
        private readonly List<string> encryptParams = new List<string> { "Password", "Pwd" };

        public LinkSerializationModel()
        {
        }

        internal LinkSerializationModel(IDatabaseToVersionControlLink link)
            : this()
        {
            this.Id = link.Id;
            this.ConnectionModelSerializer = new DataConnectionModelSerializer(link.ConnectionModel);
            this.Database = link.Database;
            this.Repository = new RepositoryInfoSerializer(link.RepositoryInfo);
            // The link's names are copied into a new list and tagged with ValidatedSDListVersion.
            LinkedData = new StaticDataListSerializationModel(link.LinkedData.ToList(), ValidatedSDListVersion);
            this.WorkflowType = link.WorkflowType;
            this.Version = CurrentVersion;
        }

        public Guid Id { get; set; }

        public Guid Provider { get; set; }

        public DataConnectionModelSerializer ConnectionModelSerializer { get; set; }

        public string ConnectionString { get; set; }

        public string Database { get; set; }

        public RepositoryInfoSerializer Repository { get; set; }

        public DatabaseDevelopmentModelType WorkflowType { get; set; }

        public int Version { get; set; }

        [System.Xml.Serialization.XmlArrayItem("StaticDataLink"), System.Xml.Serialization.XmlArray("StaticDataLinks")]
        public List<string> ObsoloeteSdLinkList { get; set; }

        public StaticDataListSerializationModel LinkedData { get; set; }

        public IDatabaseToVersionControlLink ToLink()
        {
            // A missing repository or an empty Database throws before any connection work starts.
            ArgumentUt.VerifyNotNull(this.Repository, "Repository");
            ArgumentUt.VerifyNotNull(this.Repository.SerializationModel, "Repository.SerializationModel");
            Guard.ArgumentNotNullOrEmpty(this.Database, "Database");

            var link = new DatabaseToVersionControlLink
            {
                Id = this.Id
            };

            IDataConnectionModel connectionModel;
            // The serialized connection model takes precedence, and the connection string path
            // runs only when it is absent.
            if (this.ConnectionModelSerializer != null)
            {
                connectionModel = ConnectionModelSerializer.DataConnectionModel;
            }
            else
            {
                Guard.ArgumentNotNullOrEmpty(this.ConnectionString, "ConnectionString");
                IIocContainer container = ServiceManager.GetContainer(Provider);
                // An unknown Provider GUID has no container and is reported as an
                // ArgumentException that includes the GUID.
                if (container == null)
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, "Invalid Provider value: '{0}'", Provider));

                var builder = new DbConnectionStringBuilder() { ConnectionString = ConnectionString };
                // Version 0 means the password values are plain text. Any other version decodes
                // them first.
                if(this.Version != 0)
                    DecryptConnectionString(builder);

                // The provider's IConnectionModelBuilder turns the rebuilt connection string into
                // a connection model.
                connectionModel = container.Resolve<IConnectionModelBuilder>().SetConnectionString(builder.ToString()).Build();
            }

            link.SetConnectionModel(connectionModel);
            link.Database = this.Database;
            link.RepositoryInfo = this.Repository.SerializationModel.ToRepositoryInfo();
            link.WorkflowType = this.WorkflowType;

            // Only versions below 2 with a non-empty old list replace LinkedData. For example, a
            // Version 1 entry with two StaticDataLink elements gets a new list built from those
            // two names, tagged with version 1.
            if (this.Version < 2)
            {
                if (this.ObsoloeteSdLinkList?.Count > 0)
                {
                    this.LinkedData = new StaticDataListSerializationModel(ObsoloeteSdLinkList, this.Version);
                }
            }

            // Names are resolved with the ISchemaObjectNameConverter of the connection's provider.
            // When LinkedData is null, the link gets an empty list.
            link.LinkedData = this.LinkedData?.GetLinkedData(ServiceManager.GetContainer(link.ConnectionModel.Provider).Resolve<ISchemaObjectNameConverter>()) ?? Enumerable.Empty<string>().ToList();
            return link;
        }

        private void DecryptConnectionString(DbConnectionStringBuilder builder)
        {
            foreach (var param in encryptParams)
            {
                // ShouldSerialize is true only when the key is present in the builder, so absent
                // password keys are skipped.
                if (builder.ShouldSerialize(param))
                {
                    // A value that is not valid Base64 makes FromBase64String throw a
                    // FormatException. The parsed result replaces the value under the same key.
                    var encryptedValueBytes = Convert.FromBase64String((string)builder[param]);
                    builder[param] = StoredOption.Parse(encryptedValueBytes, (Encoding)null, LegacyFormatter.Default);
                }
            }
        }
    }
}
