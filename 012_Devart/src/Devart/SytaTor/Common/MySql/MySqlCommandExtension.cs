/*
 * Wraps a DbCommand behind IDbCommandExtension and passes each member straight to it. The only
 * translation is in Connection: the wrapper remembers the connection it was given, while the inner
 * command gets the raw DbConnection, unwrapped from a MySqlConnectionExtension when one is passed.
 * The two methods that take a query overwrite CommandText before executing.
 */
using System.Data;
using System.Data.Common;
using Devart.SytaTor.Data;

namespace Devart.SytaTor.Common.MySql
{
	/// <summary>
	/// A command on a MySQL connection; given a locked connection (MySqlConnectionExtension) it runs on
	/// that connection's session.
	/// </summary>
	public class MySqlCommandExtension : IDbCommandExtension
	{
		private readonly DbCommand command;
		private IDbConnection connection;

		public MySqlCommandExtension(DbCommand command)
		{
			this.command = command;
			// Until Connection is set, the wrapper reports the command's own connection.
			connection = command.Connection;
		}

		public IDbConnection Connection
		{
			get { return connection; }
			set
			{
				connection = value;
				// A value that is neither a MySqlConnectionExtension nor a DbConnection throws
				// InvalidCastException; null passes through and clears the command's connection.
				command.Connection = value is MySqlConnectionExtension extension ? extension.Connection : (DbConnection)value;
			}
		}

		public string CommandText
		{
			get { return command.CommandText; }
			set { command.CommandText = value; }
		}

		public int CommandTimeout
		{
			get { return command.CommandTimeout; }
			set { command.CommandTimeout = value; }
		}

		public CommandType CommandType
		{
			get { return command.CommandType; }
			set { command.CommandType = value; }
		}

		public IDataParameterCollection Parameters
		{
			get { return command.Parameters; }
		}

		public IDbTransaction Transaction
		{
			get { return command.Transaction; }
			// Only DbTransaction instances or null are accepted; other IDbTransaction types fail
			// the cast.
			set { command.Transaction = (DbTransaction)value; }
		}

		public UpdateRowSource UpdatedRowSource
		{
			get { return command.UpdatedRowSource; }
			set { command.UpdatedRowSource = value; }
		}

		public DataTable GetSchemaTable(string query)
		{
			// The query replaces CommandText and stays there after the call; the SchemaOnly reader
			// is disposed only after GetSchemaTable has built its table.
			command.CommandText = query;
			using (IDataReader reader = command.ExecuteReader(CommandBehavior.SchemaOnly))
			{
				return reader.GetSchemaTable();
			}
		}

		public IDataReader ExecuteReader(string query)
		{
			command.CommandText = query;
			// The caller owns the returned reader and must dispose it.
			return command.ExecuteReader();
		}

		public void Cancel(IDataConnectionSupport connectionSupport)
		{
			command.Cancel();
		}

		public void Cancel()
		{
			command.Cancel();
		}

		public IDbDataParameter CreateParameter()
		{
			return command.CreateParameter();
		}

		public int ExecuteNonQuery()
		{
			return command.ExecuteNonQuery();
		}

		public IDataReader ExecuteReader()
		{
			return command.ExecuteReader();
		}

		public IDataReader ExecuteReader(CommandBehavior behavior)
		{
			return command.ExecuteReader(behavior);
		}

		public object ExecuteScalar()
		{
			return command.ExecuteScalar();
		}

		public void Prepare()
		{
			command.Prepare();
		}

		public void Dispose()
		{
			command.Dispose();
		}
	}
}
