using System.Threading.Tasks;
using Devart.Shell;

namespace Devart.SytaTor
{
	/// <summary>
	/// Opens SQL text in a new document of the shell, connected to the connection's database.
	/// </summary>
	public interface IOpenDocumentProvider
	{
		Task<IDocument> OpenSqlDocumentAsync(string text, IDataConnectionModel connection, string database);

		/// <summary>
		/// A new SQL document with the text, of the provider, on no connection.
		/// </summary>
		Task<IDocument> OpenSqlDocumentAsync(string text, string providerId);

		/// <summary>
		/// Opens a saved SQL file in a new document connected by the connection string of the provider given.
		/// </summary>
		Task<IDocument> OpenDocumentFromFileAsync(string fileName, string connectionString, string providerId, string database);
	}
}
