using System;
using System.Data;
using System.Globalization;
using Devart.SytaTor.ExecutionListener.Interfaces;

namespace Devart.SytaTor.ExecutionListener
{
	/// <summary>
	/// Counts a session's open transactions with the provider's queries: the session's id (read by GetSessionIdQuery unless
	/// the provider reads it from the connection), then the count for that id.
	/// </summary>
	public abstract class ExecutionTransactionService : IExecutionTransactionService
	{
		protected abstract string GetSessionIdQuery();

		protected abstract string GetTransactionCountQuery(object sessionIdentifier, IServerInformation serverInformation);

		public virtual object GetSessionIdentifier(IDbConnection connection)
		{
			return ExecuteScalar(connection, GetSessionIdQuery());
		}

		/// <summary>
		/// The count on the document's own connection; the connection alone tells nothing of its server, so the count
		/// query is given none.
		/// </summary>
		public int GetOpenTransactionCount(IDbConnection connection, string moniker, string queryText)
		{
			object count = ExecuteScalar(connection, GetTransactionCountQuery(GetSessionIdentifier(connection), null));
			return count == null || count is DBNull ? 0 : Convert.ToInt32(count, CultureInfo.InvariantCulture);
		}

		private static object ExecuteScalar(IDbConnection connection, string commandText)
		{
			using (IDbCommand command = connection.CreateCommand())
			{
				command.CommandText = commandText;
				return command.ExecuteScalar();
			}
		}
	}
}
