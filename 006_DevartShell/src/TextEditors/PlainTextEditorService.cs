namespace Devart.Shell.TextEditors
{
	/// <summary>
	/// Makes plain text editors (PlainTextEditor) for every editor type: the shell has no highlighting code editor.
	/// </summary>
	public class PlainTextEditorService : ITextEditorService
	{
		public object CreateEditor(TextEditorType editorType, IDocumentView documentView)
		{
			PlainTextEditor editor = new PlainTextEditor();
			editor.Enter += (sender, e) =>
			{
				ActiveEditor = editor;
				ActiveEditorChanged?.Invoke(this, System.EventArgs.Empty);
			};
			return editor;
		}

		public ITextEditor ActiveEditor { get; private set; }

		public event System.EventHandler ActiveEditorChanged;
	}
}
