namespace Devart.Shell.LanguageService
{
	/// <summary>
	/// What a code editor's text is to the language services (a language service makes it for an editor); the editor
	/// keeps it as its EditorSource.
	/// </summary>
	public interface IEditorSource
	{
	}
}
