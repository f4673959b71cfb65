using Devart.Shell.Core.Collections;

namespace Devart.SytaTor.LanguageService
{
	/// <summary>
	/// Splits a text into tokens. With ignoreErrors an unterminated string, name or comment runs to the end of the text as
	/// that kind of token; without it, it becomes an error token.
	/// </summary>
	public interface ITokenSourceProvider
	{
		ISqlTokenSource GetTokens(string text, bool ignoreErrors = false);

		ISqlTokenSource GetTokens(StringListEx text, bool ignoreErrors = false);
	}
}
