// Stand-in for Devart.Data.MySql.MySqlCommand (the maker's MySQL provider is not served): hands the
// work on to MySqlConnector.MySqlCommand; errors come back as MySqlException with Code.
using System;
using System.Data;
using System.Data.Common;

namespace Devart.Data.MySql
{
	public class MySqlCommand : DbCommand
	{
		private readonly MySqlConnector.MySqlCommand inner = new MySqlConnector.MySqlCommand();
		private MySqlConnection connection;

		public MySqlCommand()
		{
		}

		public MySqlCommand(string commandText)
		{
			CommandText = commandText;
		}

		public MySqlCommand(string commandText, MySqlConnection connection)
			: this(commandText)
		{
			Connection = connection;
		}

		public override string CommandText
		{
			get { return inner.CommandText; }
			set { inner.CommandText = value; }
		}

		public override int CommandTimeout
		{
			get { return inner.CommandTimeout; }
			set { inner.CommandTimeout = value; }
		}

		public override CommandType CommandType
		{
			get { return inner.CommandType; }
			set { inner.CommandType = value; }
		}

		public override bool DesignTimeVisible { get; set; }

		public override UpdateRowSource UpdatedRowSource
		{
			get { return inner.UpdatedRowSource; }
			set { inner.UpdatedRowSource = value; }
		}

		public new MySqlConnection Connection
		{
			get { return connection; }
			set
			{
				connection = value;
				inner.Connection = value?.Inner;
			}
		}

		protected override DbConnection DbConnection
		{
			get { return Connection; }
			set { Connection = (MySqlConnection)value; }
		}

		protected override DbParameterCollection DbParameterCollection
		{
			get { return inner.Parameters; }
		}

		protected override DbTransaction DbTransaction
		{
			get { return inner.Transaction; }
			set { inner.Transaction = (MySqlConnector.MySqlTransaction)value; }
		}

		public override void Cancel()
		{
			inner.Cancel();
		}

		public override void Prepare()
		{
			Run(() => { inner.Prepare(); return 0; });
		}

		protected override DbParameter CreateDbParameter()
		{
			return inner.CreateParameter();
		}

		public override int ExecuteNonQuery()
		{
			return Run(inner.ExecuteNonQuery);
		}

		public override object ExecuteScalar()
		{
			return Run(inner.ExecuteScalar);
		}

		public new MySqlDataReader ExecuteReader()
		{
			return ExecuteReader(CommandBehavior.Default);
		}

		public new MySqlDataReader ExecuteReader(CommandBehavior behavior)
		{
			return new MySqlDataReader(Run(() => inner.ExecuteReader(behavior)));
		}

		protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
		{
			return ExecuteReader(behavior);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				inner.Dispose();
			}
			base.Dispose(disposing);
		}

		internal static T Run<T>(Func<T> action)
		{
			try
			{
				return action();
			}
			catch (MySqlConnector.MySqlException exception)
			{
				throw MySqlException.Wrap(exception);
			}
		}
	}
}
