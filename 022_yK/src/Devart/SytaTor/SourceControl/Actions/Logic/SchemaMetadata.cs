/*
 * Keeps one side's objects, read from its provider on first use and again only on Refresh.
 */
using System.Collections.Generic;
using Devart.SytaTor.Compare;

namespace Devart.SytaTor.SourceControl.Actions.Logic
{
    /// <summary>
    /// The objects one side held when it was last read.
    /// </summary>
    internal class SchemaMetadata
    {
        private IList<SchemaObjectDefinition> dbObjects;

        public SchemaMetadata(IMetadataProvider provider)
        {
            Provider = provider;
        }

        public IMetadataProvider Provider { get; }

        public IList<SchemaObjectDefinition> DbObjects
        {
            // The read happens on first access; later reads return the same list until Refresh
            // replaces it.
            get { return dbObjects ?? (dbObjects = Read()); }
        }

        public void Refresh()
        {
            dbObjects = Read();
        }

        private IList<SchemaObjectDefinition> Read()
        {
            Provider.Open();
            return Provider.GetObjects();
        }
    }
}
