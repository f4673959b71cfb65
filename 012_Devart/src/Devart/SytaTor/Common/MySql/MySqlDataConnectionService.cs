using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;

namespace Devart.SytaTor.Common.MySql
{
	/// <summary>
	/// The connections made in this run (the command line makes one from /connection); the first one
	/// made is the default.
	/// </summary>
	public class MySqlDataConnectionService : IDataConnectionService
	{
		private readonly List<IDataConnection> connections = new List<IDataConnection>();

		public event EventHandler<DataConnectionEventArgs> ConnectionRemoving;

		public event EventHandler<DataConnectionEventArgs> ConnectionRemoved;

		public IEnumerable<IDataConnection> GetConnections()
		{
			return connections.ToArray();
		}

		public IEnumerable<IDataConnection> GetConnections(string providerId)
		{
			return providerId == null || providerId == Constants.MySqlProviderId || providerId == MySqlDatabaseProvider.Id.ToString("D") ? GetConnections() : Enumerable.Empty<IDataConnection>();
		}

		public IDataConnection GetDefaultConnection(string providerId)
		{
			return GetConnections(providerId).FirstOrDefault();
		}

		public IDataConnection CreateConnection(string providerId, string connectionString)
		{
			// The same connection however its string is spelled: a kept connection's string has its keys in lower case.
			DbConnectionStringBuilder wanted = new DbConnectionStringBuilder { ConnectionString = connectionString };
			IDataConnection existing = connections.FirstOrDefault(c => wanted.EquivalentTo(new DbConnectionStringBuilder { ConnectionString = c.ConnectionSupport.ConnectionString }));
			if (existing != null)
			{
				return existing;
			}
			IDataConnection connection = new MySqlDataConnection(Guid.NewGuid().ToString(), null, new MySqlDataConnectionSupport(connectionString));
			connections.Add(connection);
			return connection;
		}

		public void RemoveConnection(IDataConnection connection)
		{
			DataConnectionEventArgs removing = new DataConnectionEventArgs(connection);
			ConnectionRemoving?.Invoke(this, removing);
			if (removing.Cancel)
				return;
			connections.Remove(connection);
			connection.ConnectionSupport.Close();
			ConnectionRemoved?.Invoke(this, new DataConnectionEventArgs(connection));
		}
	}
}
