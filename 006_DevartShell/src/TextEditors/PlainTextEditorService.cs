namespace Devart.Shell.TextEditors
{
	/// <summary>
	/// Makes plain text editors (PlainTextEditor) for every editor type: the shell has no highlighting code editor.
	/// </summary>
	public class PlainTextEditorService : ITextEditorService
	{
		public object CreateEditor(TextEditorType editorType, IDocumentView documentView)
		{
			return new PlainTextEditor();
		}
	}
}
