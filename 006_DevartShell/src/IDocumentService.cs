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
	}
}
