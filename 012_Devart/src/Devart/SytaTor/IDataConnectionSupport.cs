using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Threading.Tasks;

namespace Devart.SytaTor
{
	/// <summary>
	/// A live connection to a server, made from a connection string (the command line's /connection)
	/// or its parts, with what the server is (ServerInformation, read when it opens).
	/// </summary>
	public interface IDataConnectionSupport
	{
		string Name { get; }

		string ConnectionString { get; }

		string Database { get; }

		/// <summary>
		/// "user@host:port": the server and login this connection stands for.
		/// </summary>
		string ServerIdentity { get; }

		/// <summary>
		/// Null until the connection has been opened once.
		/// </summary>
		IServerInformation ServerInformation { get; }

		IDataConnection DataConnection { get; set; }

		DbConnection Connection { get; }

		bool IsOpen { get; }

		event EventHandler StateChanged;

		event EventHandler Closing;

		void Open();

		Task OpenAsync();

		void Close();

		IDbCommand CreateCommand();

		IList<string> GetDatabaseNames(bool includeSystem);

		/// <summary>
		/// True when the error leaves the connection unusable (it was lost, or the login failed).
		/// </summary>
		bool IsFatalError(Exception exception);

		void LockConnection();

		void UnlockConnection();
	
		/// <summary>
		/// The server type's id (Constants.MySqlProviderId): it picks the container of its services.
		/// </summary>
		string Provider { get; }

		/// <summary>
		/// A command with the given text on this connection.
		/// </summary>
		Data.IDbCommandExtension CreateCommand(string commandText);

		/// <summary>
		/// A session of its own on this server, set up as the context says; give it back with UnlockConnection.
		/// </summary>
		Data.IDbConnectionExtension LockConnection(Data.LockConnectionContext context);

		void UnlockConnection(Data.IDbConnectionExtension connection);

		SchemaType SchemaType { get; }

		/// <summary>
		/// The connection's lasting identity (its id is kept with saved work, e.g. a chat's attached database).
		/// </summary>
		IDataConnectionModel DataConnectionModel { get; }

		/// <summary>
		/// Raised when an OpenAsync ends, with its error or none.
		/// </summary>
		event EventHandler<System.ComponentModel.AsyncCompletedEventArgs> OpenAsyncCompleted;

		/// <summary>
		/// A named trait of the connection ("CanBeOpened": a document may be opened on it); null for a name it has none for.
		/// </summary>
		object GetProperty(string name);
	}
}
