using System.Collections.Generic;

namespace Devart.SytaTor.LanguageService.Lexer
{
	/// <summary>
	/// Splits SQL text into tokens, in text order.
	/// </summary>
	public interface ITokenSourceProvider
	{
		IList<TokenInfo> GetTokens(string text);
	}
}
