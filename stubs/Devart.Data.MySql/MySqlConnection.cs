// Stand-in for Devart.Data.MySql.MySqlConnection (the maker's MySQL provider is not served): hands
// every call on to MySqlConnector.MySqlConnection and turns its errors into MySqlException with Code.
using System;
using System.Data;
using System.Data.Common;

namespace Devart.Data.MySql
{
	public class MySqlConnection : DbConnection
	{
		private readonly MySqlConnector.MySqlConnection inner = new MySqlConnector.MySqlConnection();
		private string connectionString = string.Empty;

		public MySqlConnection()
		{
			inner.StateChange += (sender, e) => OnStateChange(e);
		}

		public MySqlConnection(string connectionString)
			: this()
		{
			ConnectionString = connectionString;
		}

		public override string ConnectionString
		{
			get { return connectionString; }
			set
			{
				connectionString = value ?? string.Empty;
				inner.ConnectionString = new MySqlConnectionStringBuilder(connectionString).ToConnectorString();
			}
		}

		public override string Database
		{
			get { return inner.Database; }
		}

		public override string DataSource
		{
			get { return inner.DataSource; }
		}

		public override string ServerVersion
		{
			get { return inner.ServerVersion; }
		}

		public override ConnectionState State
		{
			get { return inner.State; }
		}

		/// <summary>
		/// The server's thread id of this session (CONNECTION_ID()).
		/// </summary>
		public int ConnectionId
		{
			get { return inner.ServerThread; }
		}

		internal MySqlConnector.MySqlConnection Inner
		{
			get { return inner; }
		}

		public override void Open()
		{
			try
			{
				inner.Open();
			}
			catch (MySqlConnector.MySqlException exception)
			{
				throw MySqlException.Wrap(exception);
			}
		}

		public override void Close()
		{
			inner.Close();
		}

		public override void ChangeDatabase(string databaseName)
		{
			try
			{
				inner.ChangeDatabase(databaseName);
			}
			catch (MySqlConnector.MySqlException exception)
			{
				throw MySqlException.Wrap(exception);
			}
		}

		public new MySqlCommand CreateCommand()
		{
			return new MySqlCommand(string.Empty, this);
		}

		protected override DbCommand CreateDbCommand()
		{
			return CreateCommand();
		}

		protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
		{
			try
			{
				return inner.BeginTransaction(isolationLevel);
			}
			catch (MySqlConnector.MySqlException exception)
			{
				throw MySqlException.Wrap(exception);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				inner.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
