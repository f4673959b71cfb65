using System;
using System.Collections.Generic;

namespace Devart.SytaTor
{
	/// <summary>
	/// The program's connections: the ones made in this run, found again by id, provider or connection string.
	/// </summary>
	public interface IDataConnectionService
	{
		event EventHandler<DataConnectionEventArgs> ConnectionRemoving;

		event EventHandler<DataConnectionEventArgs> ConnectionRemoved;

		IEnumerable<IDataConnection> GetConnections();

		IEnumerable<IDataConnection> GetConnections(string providerId);

		IDataConnection GetDefaultConnection(string providerId);

		/// <summary>
		/// The connection made from this connection string, made and added when there is none yet.
		/// </summary>
		IDataConnection CreateConnection(string providerId, string connectionString);

		void RemoveConnection(IDataConnection connection);
	}
}
