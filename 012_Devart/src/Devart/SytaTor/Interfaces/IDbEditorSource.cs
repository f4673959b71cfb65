using Devart.SytaTor.LanguageService;

namespace Devart.SytaTor.Interfaces
{
	/// <summary>
	/// The source of a SQL editor's text: the tokens of its text as it is now.
	/// </summary>
	public interface IDbEditorSource
	{
		ISqlTokenSource GetTokenSource();
	}
}
