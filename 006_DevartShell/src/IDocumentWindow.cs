namespace Devart.Shell
{
	public interface IDocumentWindow : IWindow
	{
		IDocument Document { get; }
	}
}
