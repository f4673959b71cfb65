namespace Devart.Shell
{
	/// <summary>
	/// Something happened to a document of the shell.
	/// </summary>
	public delegate void DocumentEventHandler(IDocument document);
}
