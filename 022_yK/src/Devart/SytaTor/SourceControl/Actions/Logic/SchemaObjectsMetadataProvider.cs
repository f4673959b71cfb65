/*
 * Serves a list of objects already in memory through the metadata provider interface, so it can
 * stand as a comparison side without reading any source.
 */
using System.Collections.Generic;
using Devart.SytaTor.Compare;

namespace Devart.SytaTor.SourceControl.Actions.Logic
{
    /// <summary>
    /// Objects already read, as a comparison side.
    /// </summary>
    internal class SchemaObjectsMetadataProvider : IMetadataProvider
    {
        private readonly IList<SchemaObjectDefinition> objects;

        public SchemaObjectsMetadataProvider(IList<SchemaObjectDefinition> objects, IServerInformation serverInformation, StorageTypes type, string schemaName)
        {
            this.objects = objects;
            ServerInformation = serverInformation;
            Type = type;
            SchemaName = schemaName;
        }

        public StorageTypes Type { get; }

        public string SchemaName { get; }

        public IServerInformation ServerInformation { get; }

        /// <summary>
        /// Always open; Open and Close do nothing, so callers may call them in any order.
        /// </summary>
        public bool IsOpen
        {
            get { return true; }
        }

        public void Open()
        {
        }

        public void Close()
        {
        }

        /// <summary>
        /// Returns the list it was given, not a copy.
        /// </summary>
        public IList<SchemaObjectDefinition> GetObjects()
        {
            return objects;
        }
    }
}
