using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Devart.Shell
{
	/// <summary>
	/// The open documents, in the order they were opened.
	/// </summary>
	public interface IDocumentService : IEnumerable<IDocument>
	{
		/// <summary>
		/// A document's property changed; the sender is the document.
		/// </summary>
		event PropertyChangedEventHandler DocumentPropertyChanged;

		/// <summary>
		/// A document was closed.
		/// </summary>
		event DocumentEventHandler DocumentClosed;

		/// <summary>
		/// The document the user works in; setting it brings that document forward.
		/// </summary>
		IDocument ActiveDocument { get; set; }

		/// <summary>
		/// The open document the moniker names; null when none is open.
		/// </summary>
		IDocument FindDocument(string moniker);

		/// <summary>
		/// Opens the document the moniker names through the factory of its extension (read from the file when one exists).
		/// </summary>
		IDocument CreateDocument(string moniker, IDocumentData documentData);

		/// <summary>
		/// Opens the document through the factory whose DocumentFactory id is given (by its extension for Guid.Empty).
		/// </summary>
		IDocument CreateDocument(string moniker, IDocumentData documentData, Guid factoryId);

		/// <summary>
		/// Closes the documents given; with DontSave (NoSave) their changes are dropped.
		/// </summary>
		void CloseDocuments(IEnumerable<IDocument> documents, SaveOptions options);

		/// <summary>
		/// A document was saved to its file.
		/// </summary>
		event DocumentEventHandler DocumentSaved;

		/// <summary>
		/// Whether the file may be opened: the verifiers of its extension (DocumentFileVerifierAttribute) are asked, the
		/// higher Priority first, until one refuses.
		/// </summary>
		bool Verify(string filePath);
	}
}
