/*
 * Steps a cursor through a fixed token list; the cursor starts before the first token, so
 * CurrentToken is null until NextToken is called.
 */
using System.Collections.Generic;

namespace Devart.SytaTor.LanguageService.Lexer
{
	/// <summary>
	/// A token source over tokens already read.
	/// </summary>
	public class TokenSource : ISqlTokenSource
	{
		private readonly IReadOnlyList<IToken> tokens;
		private int position = -1;

		public TokenSource (IReadOnlyList<IToken> tokens)
		{
			this.tokens = tokens;
		}

		public IToken CurrentToken
		{
			get { return position >= 0 && position < tokens.Count ? tokens[position] : null; }
		}

		public bool NextToken ()
		{
			// The cursor stops one past the end, so later calls keep returning false and
			// CurrentToken stays null.
			if (position < tokens.Count)
				position++;
			return position < tokens.Count;
		}

		public string TextSource { get; set; }

		public IEnumerable<IToken> AsEnumerable ()
		{
			return tokens;
		}
	}
}
