namespace Devart.Shell
{
	/// <summary>
	/// A document open in the shell; Window is the window that shows it (null once closed).
	/// </summary>
	public interface IDocument
	{
		IDocumentWindow Window { get; }
	}
}
