using Devart.Shell.Core.Collections;

namespace Devart.SytaTor.LanguageService
{
	/// <summary>
	/// A lexer of text that spans lines: ParseTokens splits a text (in no parse context, not incrementally here) as GetTokens does.
	/// </summary>
	public abstract class MultiLineLexer : ITokenSourceProvider
	{
		public abstract ISqlTokenSource GetTokens(string text, bool ignoreErrors = false);

		public abstract ISqlTokenSource GetTokens(StringListEx text, bool ignoreErrors = false);

		public ISqlTokenSource ParseTokens(string text, bool ignoreErrors, object context, bool incremental)
		{
			return GetTokens(text, ignoreErrors);
		}
	}
}
