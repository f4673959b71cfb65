using System.Data;

namespace Devart.SytaTor.ExecutionListener.Interfaces
{
	/// <summary>
	/// Counts the transactions a document's session has left open on its server after a run.
	/// </summary>
	public interface IExecutionTransactionService
	{
		int GetOpenTransactionCount(IDbConnection connection, string moniker, string queryText);
	}
}
