namespace Devart.Shell
{
	public static class DocumentExtensions
	{
		/// <summary>
		/// The document's text editor: the document itself when it is one, else its window when that is one, else the control
		/// of its window's view when that is one; null else.
		/// </summary>
		public static ICodeEditor GetTextEditor(this IDocument document)
		{
			return document as ICodeEditor ?? document?.Window as ICodeEditor ?? document?.Window?.ActiveView?.Control as ICodeEditor;
		}
	}
}
