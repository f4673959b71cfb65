/*
 * Provides the MySQL-specific parts of the execution transaction service. The session identifier
 * comes straight from the connection's ConnectionId rather than from a query. The open-transaction
 * check counts InnoDB transactions for that thread that have modified or locked rows.
 */
namespace MySqlExecutionWarnings
{
    #region Using Directives

    using System;
    using System.Data;
    using System.Data.Common;
    using System.Globalization;
    using Devart.Data.MySql;
    using Devart.SytaTor;
    using Devart.SytaTor.ExecutionListener;

    #endregion

    internal sealed class MySqlExecutionTransactionService : ExecutionTransactionService
    {
        protected override string GetSessionIdQuery()
        {
            // No session-id query exists here, because GetSessionIdentifier reads the id from the
            // connection.
            throw new NotSupportedException();
        }

        public override object GetSessionIdentifier(IDbConnection connection)
        {
            // Throws InvalidCastException for any connection that is not a MySqlConnection.
            return ((MySqlConnection)connection).ConnectionId;
        }

        protected override string GetTransactionCountQuery(object sessionIdentifier, IServerInformation serverInformation)
        {
            long sessionId;
            // If the identifier does not parse as a long, TryParse leaves sessionId at 0, so the
            // query filters on thread 0.
            long.TryParse(Convert.ToString(sessionIdentifier, CultureInfo.InvariantCulture), NumberStyles.Integer, CultureInfo.InvariantCulture, out sessionId);
            // Formatted invariantly, so session 42 gives trx_mysql_thread_id = 42; transactions
            // that neither modified nor locked rows are not counted.
            return string.Format(CultureInfo.InvariantCulture, "SELECT Count(*) FROM INFORMATION_SCHEMA.INNODB_TRX WHERE trx_mysql_thread_id = {0} AND (TRX_ROWS_MODIFIED > 0 OR TRX_ROWS_LOCKED > 0)", sessionId);
        }

    }
}
