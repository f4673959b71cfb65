using System.Data;

namespace Devart.SytaTor.Data
{
	/// <summary>
	/// A command that runs a text of its own choosing on its connection.
	/// </summary>
	public interface IDbCommandExtension : IDbCommand
	{
		/// <summary>
		/// The column layout of the query's result (SchemaTableColumn rows plus "ProviderType").
		/// </summary>
		DataTable GetSchemaTable(string query);

		IDataReader ExecuteReader(string query);

		/// <summary>
		/// Stops the running statement on the server.
		/// </summary>
		void Cancel(IDataConnectionSupport connectionSupport);
	}
}
