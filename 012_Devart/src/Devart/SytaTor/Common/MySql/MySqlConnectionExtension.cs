/*
 * Wraps a DbConnection together with the LockConnectionContext it was handed out under, and
 * forwards every IDbConnection member to the inner connection. MySqlCommandExtension unwraps it to
 * reach the real connection. Dispose disposes the inner connection, so the wrapper owns it.
 */
using System.Data;
using System.Data.Common;
using Devart.SytaTor.Data;

namespace Devart.SytaTor.Common.MySql
{
	/// <summary>
	/// A session of its own on the server of a MySqlDataConnectionSupport, lent out by LockConnection.
	/// </summary>
	public class MySqlConnectionExtension : IDbConnectionExtension
	{
		public MySqlConnectionExtension(DbConnection connection, LockConnectionContext context)
		{
			Connection = connection;
			Context = context;
		}

		public DbConnection Connection { get; }

		public LockConnectionContext Context { get; }

		public string ConnectionString
		{
			get { return Connection.ConnectionString; }
			set { Connection.ConnectionString = value; }
		}

		public int ConnectionTimeout
		{
			get { return Connection.ConnectionTimeout; }
		}

		public string Database
		{
			get { return Connection.Database; }
		}

		public ConnectionState State
		{
			get { return Connection.State; }
		}

		public IDbTransaction BeginTransaction()
		{
			return Connection.BeginTransaction();
		}

		public IDbTransaction BeginTransaction(IsolationLevel il)
		{
			return Connection.BeginTransaction(il);
		}

		public void ChangeDatabase(string databaseName)
		{
			Connection.ChangeDatabase(databaseName);
		}

		public void Close()
		{
			Connection.Close();
		}

		public IDbCommand CreateCommand()
		{
			// Commands come from the inner connection directly, so they are plain DbCommands, not
			// MySqlCommandExtension wrappers.
			return Connection.CreateCommand();
		}

		public void Open()
		{
			Connection.Open();
		}

		public void Dispose()
		{
			Connection.Dispose();
		}
	}
}
