using System.ComponentModel;

namespace Devart.Shell
{
	public interface IDocumentService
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
	}
}
