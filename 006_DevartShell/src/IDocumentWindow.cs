namespace Devart.Shell
{
	public interface IDocumentWindow : IWindow
	{
		IDocument Document { get; }

		IDocumentViewCollection Views { get; }

		IDocumentView ActiveView { get; }

		void ShowView(IDocumentView view, bool activate);
	}
}
