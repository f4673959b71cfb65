using Devart.Shell;
using Devart.SytaTor.LanguageService;
using Devart.SytaTor.LanguageService.MySql;

namespace Devart.SytaTor.Copilot.ViewModel
{
	/// <summary>
	/// Reads one line of SQL as the lexer splits it: whitespace runs (IsText) and tokens, each with its text; a token's
	/// keyword id is its token type, -1 for whitespace.
	/// </summary>
	internal sealed class SqlHighlightParser
	{
		private readonly ISqlTokenSource tokens;

		public SqlHighlightParser(IIocContainer container, string text)
		{
			tokens = container.Resolve<ITokenSourceProvider>().GetTokens(text, true);
		}

		public bool Read()
		{
			return tokens.NextToken() && tokens.CurrentToken.Type != MySqlTokens.Eof;
		}

		public bool IsText()
		{
			return tokens.CurrentToken.Type == MySqlTokens.Whitespace;
		}

		public string GetText()
		{
			return tokens.CurrentToken.Text;
		}

		public int GetKeywordId()
		{
			return IsText() ? -1 : tokens.CurrentToken.Type;
		}
	}
}
