using System.Threading.Tasks;
using Devart.Shell;
using Devart.Shell.Common.Document;
using Devart.SytaTor.Common.MySql;

namespace Devart.SytaTor.ScriptSupport.MySql
{
	/// <summary>
	/// Opens SQL text, or a saved SQL file, in a new SQL document window of the studio, on a connection of its own to the
	/// server of the connection given.
	/// </summary>
	internal sealed class OpenDocumentProvider : IOpenDocumentProvider
	{
		public Task<IDocument> OpenSqlDocumentAsync(string text, IDataConnectionModel connection, string database)
		{
			return Task.FromResult(Open(DocumentUtils.GenerateSqlMoniker(string.Empty, "Code"), text, connection == null ? null : new MySqlDataConnectionSupport((MySqlDataConnectionModel)connection), database));
		}

		public Task<IDocument> OpenSqlDocumentAsync(string text, string providerId)
		{
			return Task.FromResult(Open(DocumentUtils.GenerateSqlMoniker(string.Empty, "Code"), text, null, null));
		}

		public Task<IDocument> OpenDocumentFromFileAsync(string fileName, string connectionString, string providerId, string database)
		{
			return Task.FromResult(Open(fileName, null, new MySqlDataConnectionSupport(connectionString), database));
		}

		/// <summary>
		/// A file of the moniker is read; text given replaces the document's.
		/// </summary>
		private static IDocument Open(string moniker, string text, IDataConnectionSupport connectionSupport, string database)
		{
			IDocument document = ServiceManager.Documents.CreateDocument(moniker, new DocumentData { View = "Code" });
			ISqlDocument sqlDocument = (ISqlDocument)document;
			sqlDocument.ConnectionSupport = connectionSupport;
			sqlDocument.DatabaseName = database;
			if (text != null)
				((ITextDocument)document).Text = text;
			ServiceManager.Windows.CreateDocumentWindow(document);
			return document;
		}
	}
}
