namespace Devart.Shell.LanguageService
{
	/// <summary>
	/// A token of source text, seen for its text.
	/// </summary>
	public interface ICodeToken
	{
		string Text { get; }
	}
}
