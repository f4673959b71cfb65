using System.Drawing;

namespace Devart.SytaTor.LanguageService
{
	/// <summary>
	/// The editor's colours for SQL text, by colour index (the index a token type maps to).
	/// </summary>
	public interface ISqlLexerStyleColorer
	{
		Color GetColorByToken(int index);
	}
}
