/*
 * Tracks which connection and database a chat session targets and keeps that choice in step with
 * the stored history session. Init restores the pair from history when a live connection has the
 * stored id. Update and Clear change the pair and write the connection id and database back to the
 * history session. Clone takes a snapshot for a running request.
 */
using System;
using System.Linq;
using Devart.ComponentModel;
using Devart.SytaTor.Copilot.History;
using Devart.SytaTor.Copilot.Metadata;
using Devart.Shell;

namespace Devart.SytaTor.Copilot.Data
{
    /// <summary>
    /// Represemts the metadata for <see cref="CopilotSessionModel"/>.
    /// </summary>
    public class CopilotSessionMetadataModel : ICloneable
    {
        private readonly IIocContainer _container;

        private IDataConnectionSupport _connection;

        private string _database;

        public CopilotSessionMetadataModel(IIocContainer container)
        {
            _container = container;
        }

        public string Name => Database ?? string.Empty;

        /// <summary>
        /// Both parts are needed: a connection alone, or a database with no connection, is not
        /// usable.
        /// </summary>
        public bool IsValid => Connection != null && !string.IsNullOrEmpty(Database);

        public IDataConnectionSupport Connection
        {
            get => _connection;
            private set => _connection = value;
        }

        public string Database
        {
            get => _database;
            private set => _database = value;
        }

        internal void Init(IHistorySession historySession)
        {
            // Looks for a connection of this container whose model id equals the id stored in
            // history; if none matches, the connection becomes null.
            var connection = ServiceManager.GetService<IDataConnectionService>().GetConnections(_container.Id).FirstOrDefault(c => c.ConnectionSupport.DataConnectionModel.Id == historySession.Metadata.ConnectionId);

            Connection = connection?.ConnectionSupport;

            // The database is copied only when the connection resolved; otherwise Database keeps
            // its earlier value.
            if (Connection != null)
            {
                Database = historySession.Metadata.Database;
            }
        }

        internal void Update(IHistorySession historySession, IDataConnectionSupport connection, string database)
        {
            Connection = connection;
            Database = database;

            // The connection must be non-null here, because its model id is read to store in
            // history.
            historySession.UpdateMetadata(connection.DataConnectionModel.Id, database);
        }

        internal void Clear(IHistorySession historySession)
        {
            Connection = null;
            Database = null;
            // An empty Guid and empty string are stored as the cleared state in history.
            historySession.UpdateMetadata(Guid.Empty, string.Empty);
        }

        /// <summary>
        /// The clone gets the same connection reference and database string, so later Update or
        /// Clear on this instance leaves it unchanged.
        /// </summary>
        public object Clone()
        {
            return new CopilotSessionMetadataModel(_container)
            {
                Connection = Connection,
                Database = Database,
            };
        }
    }
}
