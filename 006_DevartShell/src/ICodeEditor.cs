namespace Devart.Shell
{
	/// <summary>
	/// The code editor of a document: a text editor whose EditorSource is what supplies its text to the language services.
	/// </summary>
	public interface ICodeEditor : ITextEditor
	{
		bool ReadOnly { get; set; }

		object EditorSource { get; }
	}
}
