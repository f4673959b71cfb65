using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using Devart.Data.MySql;
using Devart.SytaTor.Data;

namespace Devart.SytaTor.Common.MySql
{
	/// <summary>
	/// A connection to a MySQL or MariaDB server through the MySQL provider, made from a connection
	/// string ("Host=…;Port=…;User Id=…;Password=…;Database=…") or its parts. Opening reads the
	/// server's information.
	/// </summary>
	public class MySqlDataConnectionSupport : IDataConnectionSupport, IDisposable
	{
		/// <summary>
		/// Errors after which the session is gone: access denied (1044, 1045), server gone away or lost
		/// (2006, 2013), unknown host or no connection (2003, 2005), killed (1927), too many connections (1040).
		/// </summary>
		private static readonly int[] FatalErrors = { 1040, 1044, 1045, 1927, 2003, 2005, 2006, 2013 };

		private readonly MySqlConnection connection;
		private readonly object connectionLock = new object();
		private IServerInformation serverInformation;

		public MySqlDataConnectionSupport(string connectionString)
		{
			openingConnectionString = connectionString;
			connection = new MySqlConnection(connectionString);
			connection.StateChange += (sender, e) => StateChanged?.Invoke(this, EventArgs.Empty);
		}

		public MySqlDataConnectionSupport(string host, int port, string userId, string password, string database)
			: this(new MySqlConnectionStringBuilder { Host = host, Port = port, UserId = userId, Password = password, Database = database ?? string.Empty }.ConnectionString)
		{
		}

		/// <summary>
		/// A new connection to the server, login and database of a connection model.
		/// </summary>
		public MySqlDataConnectionSupport(MySqlDataConnectionModel model)
			: this(model.OpeningConnectionString)
		{
		}

		private readonly string openingConnectionString;

		/// <summary>
		/// The connection string the connection was made with, the password included.
		/// </summary>
		internal string OpeningConnectionString
		{
			get { return openingConnectionString; }
		}

		public event EventHandler StateChanged;

		public event EventHandler Closing;

		public string Name
		{
			get { return DataConnection?.Name ?? ServerIdentity; }
		}

		public string ConnectionString
		{
			get { return connection.ConnectionString; }
		}

		public string Database
		{
			get { return IsOpen ? connection.Database : new MySqlConnectionStringBuilder(ConnectionString).Database; }
		}

		public string ServerIdentity
		{
			get
			{
				MySqlConnectionStringBuilder builder = new MySqlConnectionStringBuilder(ConnectionString);
				return string.Format("{0}@{1}:{2}", builder.UserId, builder.Host, builder.Port);
			}
		}

		public IServerInformation ServerInformation
		{
			get { return serverInformation; }
		}

		public IDataConnection DataConnection { get; set; }

		public DbConnection Connection
		{
			get { return connection; }
		}

		public bool IsOpen
		{
			get { return connection.State == ConnectionState.Open; }
		}

		/// <summary>
		/// Opens the connection; a failed login ends in the provider's MySqlException (Code 1045). An open asked for while
		/// another thread opens it (OpenAsync) waits for that one. A session the server dropped (Broken) is closed first.
		/// </summary>
		public void Open()
		{
			lock (connectionLock)
			{
				if (IsOpen)
				{
					return;
				}
				if (connection.State == ConnectionState.Broken)
				{
					connection.Close();
				}
				connection.Open();
				if (serverInformation == null)
				{
					serverInformation = new MySqlServerInformation(connection);
				}
			}
		}

		public Task OpenAsync()
		{
			return Task.Run(new Action(Open)).ContinueWith(task =>
			{
				OpenAsyncCompleted?.Invoke(this, new System.ComponentModel.AsyncCompletedEventArgs(task.Exception?.InnerException, task.IsCanceled, null));
				task.GetAwaiter().GetResult();
			});
		}

		public event EventHandler<System.ComponentModel.AsyncCompletedEventArgs> OpenAsyncCompleted;

		public void Close()
		{
			if (IsOpen)
			{
				Closing?.Invoke(this, EventArgs.Empty);
			}
			connection.Close();
		}

		public IDbCommand CreateCommand()
		{
			return connection.CreateCommand();
		}

		public IList<string> GetDatabaseNames(bool includeSystem)
		{
			Open();
			List<string> names = new List<string>();
			lock (connectionLock)
			using (IDbCommand command = CreateCommand())
			{
				command.CommandText = "SHOW DATABASES";
				using (IDataReader reader = command.ExecuteReader())
				{
					while (reader.Read())
					{
						string name = reader.GetString(0);
						if (includeSystem || !(bool)serverInformation.GetProperty("IsSystemDatabase", name))
						{
							names.Add(name);
						}
					}
				}
			}
			return names;
		}

		public bool IsFatalError(Exception exception)
		{
			MySqlException error = exception as MySqlException;
			if (error == null)
			{
				return exception is TimeoutException || exception is System.Net.Sockets.SocketException || exception is System.IO.IOException;
			}
			return Array.IndexOf(FatalErrors, error.Code) >= 0 || !IsOpen;
		}

		public void LockConnection()
		{
			Monitor.Enter(connectionLock);
		}

		public void UnlockConnection()
		{
			Monitor.Exit(connectionLock);
		}

		public void Dispose()
		{
			connection.Dispose();
		}
	
		public string Provider
		{
			get { return Constants.MySqlProviderId; }
		}

		public SchemaType SchemaType
		{
			get { return default(SchemaType); }
		}

		public IDbCommandExtension CreateCommand(string commandText)
		{
			MySqlCommand command = connection.CreateCommand();
			command.CommandText = commandText;
			return new MySqlCommandExtension(command);
		}

		/// <summary>
		/// Opens a new session with this connection's login, in the context's database; the
		/// "ReadUncommitedConnectionLocker" reads without waiting for other sessions' locks.
		/// </summary>
		public IDbConnectionExtension LockConnection(LockConnectionContext context)
		{
			MySqlConnectionStringBuilder builder = new MySqlConnectionStringBuilder(connection.ConnectionString);
			if (!string.IsNullOrEmpty(context?.Database))
			{
				builder.Database = context.Database;
			}
			MySqlConnection session = new MySqlConnection(builder.ConnectionString);
			session.Open();
			if (context != null && context.Lockers.Contains("ReadUncommitedConnectionLocker"))
			{
				using (MySqlCommand command = session.CreateCommand())
				{
					command.CommandText = "SET SESSION TRANSACTION ISOLATION LEVEL READ UNCOMMITTED";
					command.ExecuteNonQuery();
				}
			}
			return new MySqlConnectionExtension(session, context);
		}

		public void UnlockConnection(IDbConnectionExtension connection)
		{
			connection?.Dispose();
		}

		public IDataConnectionModel DataConnectionModel
		{
			get { return dataConnectionModel ?? (dataConnectionModel = new MySqlDataConnectionModel(this)); }
		}

		private IDataConnectionModel dataConnectionModel;

		public object GetProperty(string name)
		{
			return name == "CanBeOpened" ? (object)true : null;
		}
	}
}
