namespace Devart.Shell
{
	/// <summary>
	/// Makes the text editors of the studio.
	/// </summary>
	public interface ITextEditorService
	{
		/// <summary>
		/// A new editor of the kind given for the document view; it implements ITextEditor.
		/// </summary>
		object CreateEditor(TextEditorType editorType, IDocumentView documentView);
	}
}
