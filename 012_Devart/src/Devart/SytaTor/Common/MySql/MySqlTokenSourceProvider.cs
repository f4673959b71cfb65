using System.Collections.Generic;
using System.Drawing;
using Devart.SytaTor.LanguageService.Lexer;

namespace Devart.SytaTor.Common.MySql
{
	/// <summary>
	/// Finds MySQL's comments ("-- " to the line's end, "#" to the line's end, "/* … */"), strings ('…',
	/// "…", with backslash escapes and doubled quotes) and quoted identifiers (`…`); the text between
	/// them is Text tokens.
	/// </summary>
	public class MySqlTokenSourceProvider : ITokenSourceProvider
	{
		public IList<TokenInfo> GetTokens(string text)
		{
			var tokens = new List<TokenInfo>();
			text = text ?? string.Empty;
			int line = 0, column = 0, i = 0;
			Point textStart = new Point(0, 0);
			bool inText = false;
			while (i < text.Length)
			{
				TokenType? type = null;
				char ch = text[i];
				char next = i + 1 < text.Length ? text[i + 1] : '\0';
				if (ch == '#' || (ch == '-' && next == '-' && (i + 2 >= text.Length || char.IsWhiteSpace(text[i + 2]) || char.IsControl(text[i + 2]))))
				{
					type = TokenType.LineComment;
				}
				else if (ch == '/' && next == '*')
				{
					type = TokenType.BlockComment;
				}
				else if (ch == '\'' || ch == '"')
				{
					type = TokenType.String;
				}
				else if (ch == '`')
				{
					type = TokenType.QuotedIdentifier;
				}
				if (type == null)
				{
					if (!inText)
					{
						textStart = new Point(column, line);
						inText = true;
					}
					Advance(text, ref i, ref line, ref column);
					continue;
				}
				if (inText)
				{
					tokens.Add(new TokenInfo(TokenType.Text, textStart, new Point(column, line)));
					inText = false;
				}
				Point start = new Point(column, line);
				switch (type.Value)
				{
					case TokenType.LineComment:
						while (i < text.Length && text[i] != '\n' && text[i] != '\r')
						{
							Advance(text, ref i, ref line, ref column);
						}
						break;
					case TokenType.BlockComment:
						Advance(text, ref i, ref line, ref column);
						Advance(text, ref i, ref line, ref column);
						while (i < text.Length && !(text[i] == '*' && i + 1 < text.Length && text[i + 1] == '/'))
						{
							Advance(text, ref i, ref line, ref column);
						}
						if (i < text.Length)
						{
							Advance(text, ref i, ref line, ref column);
							Advance(text, ref i, ref line, ref column);
						}
						break;
					default:
						char quote = ch;
						Advance(text, ref i, ref line, ref column);
						while (i < text.Length)
						{
							if (text[i] == '\\' && quote != '`' && i + 1 < text.Length)
							{
								Advance(text, ref i, ref line, ref column);
								Advance(text, ref i, ref line, ref column);
								continue;
							}
							if (text[i] == quote)
							{
								Advance(text, ref i, ref line, ref column);
								if (i < text.Length && text[i] == quote)
								{
									Advance(text, ref i, ref line, ref column);
									continue;
								}
								break;
							}
							Advance(text, ref i, ref line, ref column);
						}
						break;
				}
				tokens.Add(new TokenInfo(type.Value, start, new Point(column, line)));
			}
			if (inText)
			{
				tokens.Add(new TokenInfo(TokenType.Text, textStart, new Point(column, line)));
			}
			return tokens;
		}

		/// <summary>
		/// Lines end at '\n' (a '\r' before it is part of its line), as the search splits scripts.
		/// </summary>
		private static void Advance(string text, ref int i, ref int line, ref int column)
		{
			if (text[i] == '\n')
			{
				line++;
				column = 0;
			}
			else
			{
				column++;
			}
			i++;
		}
	}
}
