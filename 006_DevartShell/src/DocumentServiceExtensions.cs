using System.IO;

namespace Devart.Shell
{
	/// <summary>
	/// What the document service's callers ask of a moniker.
	/// </summary>
	public static class DocumentServiceExtensions
	{
		/// <summary>
		/// Whether the moniker names a file (it has a file extension), not a document of another kind.
		/// </summary>
		public static bool IsFileDocument(this IDocumentService service, string moniker)
		{
			return !string.IsNullOrEmpty(moniker) && Path.HasExtension(moniker);
		}

		public static void CloseDocument(this IDocumentService service, IDocument document, SaveOptions options)
		{
			service.CloseDocuments(new[] { document }, options);
		}
	}
}
