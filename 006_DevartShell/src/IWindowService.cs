using System;

namespace Devart.Shell
{
	public interface IWindowService
	{
		IToolWindow FindToolWindow(Guid id);

		/// <summary>
		/// The window dialogs are shown over.
		/// </summary>
		System.Windows.Forms.IWin32Window DialogOwner { get; }

		/// <summary>
		/// A window of the shell became the active one.
		/// </summary>
		event WindowEventHandler WindowActivated;

		/// <summary>
		/// The document window in front; null with none.
		/// </summary>
		IDocumentWindow ActiveDocumentWindow { get; }

		/// <summary>
		/// The windows the service holds.
		/// </summary>
		System.Collections.Generic.IEnumerator<IWindow> GetEnumerator();
		/// The window activated last; null before any.
		/// </summary>
		IWindow ActiveWindow { get; }

		/// <summary>
		/// Shows the document in a window of its own, at its first view.
		/// </summary>
		IDocumentWindow CreateDocumentWindow(IDocument document);
	}
}
