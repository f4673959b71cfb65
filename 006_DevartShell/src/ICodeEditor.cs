namespace Devart.Shell
{
	/// <summary>
	/// The code editor of a document: EditorSource is what supplies its text to the language services.
	/// </summary>
	public interface ICodeEditor
	{
		bool ReadOnly { get; set; }

		object EditorSource { get; }
	}
}
