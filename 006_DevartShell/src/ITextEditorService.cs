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

		/// <summary>
		/// The editor made here that has the focus last; null before any.
		/// </summary>
		ITextEditor ActiveEditor { get; }

		/// <summary>
		/// ActiveEditor changed.
		/// </summary>
		event System.EventHandler ActiveEditorChanged;
	}
}
