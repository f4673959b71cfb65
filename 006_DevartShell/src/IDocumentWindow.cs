namespace Devart.Shell
{
	public interface IDocumentWindow : IWindow
	{
		IDocument Document { get; }

		IDocumentViewCollection Views { get; }

		IDocumentView ActiveView { get; }

		void ShowView(IDocumentView view, bool activate);

		/// <summary>
		/// Shows the view of that name ("Code" for a SQL document's text).
		/// </summary>
		void ShowView(string viewName, bool activate);

		/// <summary>
		/// The document's name or state changed: the window updates its caption.
		/// </summary>
		void OnDocumentStateChanged();
	}
}
