namespace Devart.SytaTor
{
	/// <summary>
	/// The SQL services the readers need: whether a text holds versioned (executable) comments, and the text as the
	/// server runs it.
	/// </summary>
	public interface ILanguageService
	{
		bool IsSourceCompiled(string text, bool ignoreErrors);

		string GetCompiledSource(string text, ISqlScriptState state);

		string GetCompiledSource(string text, ISqlScriptState state, bool ignoreErrors, IServerInformation serverInformation);

		/// <summary>
		/// Gives the editor a new source of its text for the language's services (its EditorSource).
		/// </summary>
		void CreateEditorSource(Devart.Shell.ICodeEditor editor);
	}
}
