using System.Collections.Generic;
using Devart.SytaTor.LanguageService.Lexer;

namespace Devart.SytaTor.LanguageService
{
	/// <summary>
	/// The tokens of a text in order, ending with one end-of-file token.
	/// </summary>
	public interface ISqlTokenSource
	{
		/// <summary>
		/// Moves to the next token; false once the end-of-file token has been passed.
		/// </summary>
		bool NextToken();

		IToken CurrentToken { get; }

		/// <summary>
		/// All the tokens of the text, from the first, whatever the current position.
		/// </summary>
		IEnumerable<IToken> AsEnumerable();

		/// <summary>
		/// The text the tokens were read from.
		/// </summary>
		string TextSource { get; }
	}
}
