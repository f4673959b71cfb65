/*
 * Splits MySQL text into a flat token list in one forward pass: GetTokens builds a fresh Reader
 * per call, whose ReadAll runs ReadToken until the text is used up and then appends an Eof token
 * at the final point. ReadToken tests the next characters against each token form in a fixed order
 * and hands off to one Read method, and every step moves through Advance so line and column stay
 * right. Reader fields carry context between tokens: the current delimiter, whether a statement is
 * starting, whether an executable comment is open, and the type of the last token that was neither
 * whitespace nor comment.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using Devart.Shell.Core.Collections;
using Devart.SytaTor.LanguageService.Lexer;

namespace Devart.SytaTor.LanguageService.MySql
{
	/// <summary>
	/// Reads MySQL text as the mysql client and server do: comments (-- followed by a space, #, /* */), executable comments
	/// (/*! */, whose content is read as tokens), strings in single or double quotes with backslash escapes and doubled
	/// quotes, names in backquotes, variables, numbers, operators, keywords and the DELIMITER command, which changes the
	/// statement delimiter. Whitespace is kept as tokens; the last token is Eof.
	/// </summary>
	public class MySqlLexer : MultiLineLexer
	{
		private const string DefaultDelimiter = ";";

		public override ISqlTokenSource GetTokens (StringListEx text, bool ignoreErrors = false)
		{
			// A null StringListEx is read as empty text, which gives just the Eof token.
			return GetTokens(text == null ? string.Empty : text.Text, ignoreErrors);
		}

		public override ISqlTokenSource GetTokens (string text, bool ignoreErrors = false)
		{
			// TextSource keeps the original text; a null text becomes empty both for reading and
			// for TextSource.
			return new TokenSource(new Reader(text ?? string.Empty, ignoreErrors).ReadAll()) { TextSource = text ?? string.Empty };
		}

		/// <summary>
		/// One Reader serves one ReadAll call; calling it again would only append a second Eof
		/// token.
		/// </summary>
		private sealed class Reader
		{
			private readonly string text;
			private readonly bool ignoreErrors;
			private readonly List<IToken> tokens = new List<IToken>();
			private int position;
			/// <summary>
			/// line is zero-based and lineStart is the index of that line's first character, so the
			/// column is position - lineStart.
			/// </summary>
			private int line;
			private int lineStart;
			private string delimiter = DefaultDelimiter;
			/// <summary>
			/// True at the start of the text and after a Delimiter or DelimiterCommand token; only
			/// then is DELIMITER read as a command.
			/// </summary>
			private bool statementStart = true;
			private bool inConditionalComment;
			private int lastSignificantType = MySqlTokens.Eof;

			public Reader (string text, bool ignoreErrors)
			{
				this.text = text;
				this.ignoreErrors = ignoreErrors;
			}

			public List<IToken> ReadAll ()
			{
				while (position < text.Length)
					ReadToken();
				Point end = Here();
				tokens.Add(new Token(MySqlTokens.Eof, MySqlTokens.Eof, string.Empty, end, end));
				return tokens;
			}

			private char Peek (int offset = 0)
			{
				int index = position + offset;
				// Past the end it yields '\0', which fails every character and class test in this
				// reader except char.IsControl, and the -- test already treats the end the same
				// way, so lookahead needs no bounds check.
				return index < text.Length ? text[index] : '\0';
			}

			private Point Here ()
			{
				return new Point(position - lineStart, line);
			}

			private void ReadToken ()
			{
				int start = position;
				Point startPoint = Here();
				char c = Peek();

				// A run of whitespace, line breaks included, becomes one token.
				if (char.IsWhiteSpace(c))
				{
					while (position < text.Length && char.IsWhiteSpace(Peek()))
						Advance();
					Add(MySqlTokens.Whitespace, start, startPoint);
					return;
				}
				// The match ignores case, and position + 9 is just past the nine letters, which
				// must be followed by a space or tab: DELIMITER at the end of the text or before a
				// line break stays a word.
				if (statementStart && StartsWithWord("DELIMITER") && IsDelimiterCommandEnd(position + 9))
				{
					ReadDelimiterCommand(start, startPoint);
					return;
				}
				// Checked before comments, names and numbers, so after DELIMITER $$ the text $$ is
				// a Delimiter even though $ is otherwise a word character.
				if (AtDelimiter())
				{
					AdvanceBy(delimiter.Length);
					Add(MySqlTokens.Delimiter, start, startPoint);
					return;
				}
				// # always starts a comment, -- only before whitespace, a control character or the
				// end, so 5--3 reads as 5, -, -, 3. The comment stops before the line break, which
				// then becomes whitespace.
				if (c == '#' || (c == '-' && Peek(1) == '-' && (position + 2 >= text.Length || char.IsWhiteSpace(Peek(2)) || char.IsControl(Peek(2)))))
				{
					while (position < text.Length && Peek() != '\n' && Peek() != '\r')
						Advance();
					AddComment(MySqlTokens.LineComment, start, startPoint);
					return;
				}
				if (c == '/' && Peek(1) == '*')
				{
					ReadBlockComment(start, startPoint);
					return;
				}
				if (c == '*' && Peek(1) == '/' && inConditionalComment)
				{
					AdvanceBy(2);
					inConditionalComment = false;
					Add(MySqlTokens.ConditionalCommentEnd, start, startPoint);
					return;
				}
				if (c == '\'' || c == '"')
				{
					ReadQuoted(c, MySqlTokens.String, start, startPoint);
					return;
				}
				if (c == '`')
				{
					ReadQuoted(c, MySqlTokens.QuotedIdentifier, start, startPoint);
					return;
				}
				if (c == '@')
				{
					ReadVariable(start, startPoint);
					return;
				}
				// A leading dot starts a number only when the last token was not a name: SELECT .5
				// gives Number .5, while t.5 gives t, Dot, 5.
				if (char.IsDigit(c) || (c == '.' && char.IsDigit(Peek(1)) && lastSignificantType != MySqlTokens.Identifier && lastSignificantType != MySqlTokens.QuotedIdentifier))
				{
					ReadNumber(start, startPoint);
					return;
				}
				if (IsWordChar(c))
				{
					ReadWord(start, startPoint);
					return;
				}
				ReadPunctuation(c, start, startPoint);
			}

			private void ReadDelimiterCommand (int start, Point startPoint)
			{
				// Skips the nine letters; the value runs to the next whitespace and the rest of
				// the line joins the token, so DELIMITER $$ junk sets $$ and yields one token.
				AdvanceBy(9);
				while (Peek() == ' ' || Peek() == '\t')
					Advance();
				int valueStart = position;
				while (position < text.Length && !char.IsWhiteSpace(Peek()))
					Advance();
				string value = text.Substring(valueStart, position - valueStart);
				while (position < text.Length && Peek() != '\n' && Peek() != '\r')
					Advance();
				// An empty value keeps the old delimiter and yields an Error token, or a
				// DelimiterCommand token when errors are ignored.
				if (value.Length > 0)
					delimiter = value;
				else if (!ignoreErrors)
				{
					Add(MySqlTokens.Error, start, startPoint);
					return;
				}
				Add(MySqlTokens.DelimiterCommand, start, startPoint);
			}

			private void ReadBlockComment (int start, Point startPoint)
			{
				bool executable = Peek(2) == '!' || (Peek(2) == 'M' && Peek(3) == '!');
				if (executable && !inConditionalComment)
				{
					AdvanceBy(Peek(2) == '!' ? 3 : 4);
					while (char.IsDigit(Peek()))
						Advance();
					inConditionalComment = true;
					Add(MySqlTokens.ConditionalCommentStart, start, startPoint);
					return;
				}
				AdvanceBy(2);
				while (position < text.Length && !(Peek() == '*' && Peek(1) == '/'))
					Advance();
				// Unclosed: the token runs to the end of the text and is an Error, or a
				// BlockComment when errors are ignored, with AdvanceBy(2) then moving nowhere.
				if (position >= text.Length && !ignoreErrors)
				{
					Add(MySqlTokens.Error, start, startPoint);
					return;
				}
				AdvanceBy(2);
				AddComment(MySqlTokens.BlockComment, start, startPoint);
			}

			/// <summary>
			/// A quote inside is written twice; in strings a backslash also escapes the next character. Backquoted names
			/// know no backslash escape.
			/// </summary>
			private void ReadQuoted (char quote, int type, int start, Point startPoint)
			{
				// Skips the opening quote; the token text keeps both quotes.
				Advance();
				while (position < text.Length)
				{
					char c = Peek();
					// 'a\'b' is one string; a backslash as the last character of the text is
					// ordinary, and the quote then stays unclosed.
					if (c == '\\' && quote != '`' && position + 1 < text.Length)
					{
						AdvanceBy(2);
						continue;
					}
					if (c == quote)
					{
						// 'It''s' stays one token because the doubled quote is skipped as a pair.
						if (Peek(1) == quote)
						{
							AdvanceBy(2);
							continue;
						}
						Advance();
						Add(type, start, startPoint);
						return;
					}
					Advance();
				}
				// A delimiter is never looked for inside quotes, so 'a;b' is one string. Unclosed,
				// the token runs to the end of the text and is an Error unless errors are ignored.
				Add(ignoreErrors ? type : MySqlTokens.Error, start, startPoint);
			}

			private void ReadVariable (int start, Point startPoint)
			{
				// Skips the @ and a second @ if present, so @@ names are read the same way.
				Advance();
				if (Peek() == '@')
					Advance();
				char c = Peek();
				if (c == '\'' || c == '"' || c == '`')
				{
					int quotedStart = position;
					// ReadQuoted appends a token for the quoted part alone, which is taken back
					// and replaced by one token starting at the @, as in @'my var'; the later Add
					// also overwrites the state the interim token set.
					ReadQuoted(c, MySqlTokens.Variable, quotedStart, Here());
					IToken quoted = tokens[tokens.Count - 1];
					tokens.RemoveAt(tokens.Count - 1);
					Add(quoted.Type == MySqlTokens.Error ? MySqlTokens.Error : MySqlTokens.Variable, start, startPoint);
					return;
				}
				// Unquoted names also take dots, so @@session.x is one token; a lone @ is a
				// Variable of just @.
				while (IsWordChar(Peek()) || Peek() == '.' || Peek() == '$')
					Advance();
				Add(MySqlTokens.Variable, start, startPoint);
			}

			/// <summary>
			/// Decimal, exponent, 0x and 0b forms, and X'..' or B'..' handled by ReadWord. Digits that run on into letters
			/// make a name (MySQL allows names such as 1st_table).
			/// </summary>
			private void ReadNumber (int start, Point startPoint)
			{
				// Only lowercase x and b count, and they need one valid digit after them;
				// otherwise the 0 is read as a decimal and the letters make a name, as in 0xg or
				// 0X1F.
				if (Peek() == '0' && (Peek(1) == 'x' || Peek(1) == 'b') && IsHexOrBinaryDigit(Peek(2), Peek(1) == 'x'))
				{
					bool hex = Peek(1) == 'x';
					AdvanceBy(2);
					while (IsHexOrBinaryDigit(Peek(), hex))
						Advance();
				}
				else
				{
					while (char.IsDigit(Peek()))
						Advance();
					// && binds tighter than ||: a dot is taken when followed by a digit or by a
					// non-word character, so 1. and 1.5 are numbers while 1.col reads as 1, Dot,
					// col.
					if (Peek() == '.' && !IsWordChar(Peek(1)) || Peek() == '.' && char.IsDigit(Peek(1)))
					{
						Advance();
						while (char.IsDigit(Peek()))
							Advance();
					}
					// An e needs digits after it, optionally signed: 2e5 and 2e-5 are numbers,
					// while 2e becomes a name in the next step.
					if ((Peek() == 'e' || Peek() == 'E') && (char.IsDigit(Peek(1)) || ((Peek(1) == '+' || Peek(1) == '-') && char.IsDigit(Peek(2)))))
					{
						AdvanceBy(2);
						while (char.IsDigit(Peek()))
							Advance();
					}
				}
				// Digits running into word characters make a name when no dot was taken: 1st_table
				// and 0x1g are names, while 1.5x gives Number 1.5 and then the word x.
				if (IsWordChar(Peek()) && text.IndexOf('.', start, position - start) < 0)
				{
					while (IsWordChar(Peek()))
						Advance();
					Add(MySqlTokens.Identifier, start, startPoint);
					return;
				}
				Add(MySqlTokens.Number, start, startPoint);
			}

			/// <summary>
			/// A word is a keyword unless it follows a dot (db.select names a column); N'..', X'..' and B'..' are literals.
			/// </summary>
			private void ReadWord (int start, Point startPoint)
			{
				char first = char.ToUpperInvariant(Peek());
				// Any case of the prefix counts. Advance skips the letter and ReadQuoted skips the
				// quote, while start still points at the letter, so the token holds the prefix
				// too; X'..' and B'..' come out as Number tokens.
				if ((first == 'N' || first == 'X' || first == 'B') && Peek(1) == '\'')
				{
					Advance();
					ReadQuoted('\'', first == 'N' ? MySqlTokens.String : MySqlTokens.Number, start, startPoint);
					return;
				}
				while (IsWordChar(Peek()) && !AtDelimiter())
					Advance();
				string word = text.Substring(start, position - start);
				// Whitespace and comments between the dot and the word do not change this, as
				// neither updates lastSignificantType.
				int type = lastSignificantType == MySqlTokens.Dot ? MySqlTokens.Identifier : MySqlTokens.GetKeywordType(word);
				Add(type, start, startPoint);
			}

			private void ReadPunctuation (char c, int start, Point startPoint)
			{
				switch (c)
				{
					case '(':
						Advance();
						Add(MySqlTokens.LeftParenthesis, start, startPoint);
						return;
					case ')':
						Advance();
						Add(MySqlTokens.RightParenthesis, start, startPoint);
						return;
					case ',':
						Advance();
						Add(MySqlTokens.Comma, start, startPoint);
						return;
					// With the default delimiter, ; is caught by AtDelimiter first, so a Semicolon
					// token appears only after DELIMITER has changed it, as inside a routine body.
					case ';':
						Advance();
						Add(MySqlTokens.Semicolon, start, startPoint);
						return;
					case '.':
						Advance();
						Add(MySqlTokens.Dot, start, startPoint);
						return;
				}
				// Longer operators come first, so <=> is one token and not <= then >, and ->> is
				// not split into -> and >.
				string[] operators = { "<=>", "->>", "<=", ">=", "<>", "!=", ":=", "||", "&&", "<<", ">>", "->" };
				foreach (string op in operators)
				{
					if (string.CompareOrdinal(text, position, op, 0, op.Length) == 0)
					{
						AdvanceBy(op.Length);
						Add(MySqlTokens.Operator, start, startPoint);
						return;
					}
				}
				Advance();
				// Any other single character, [ for instance, is an Error token unless errors are
				// ignored.
				Add("+-*/%=<>!~^&|?:".IndexOf(c) >= 0 || ignoreErrors ? MySqlTokens.Operator : MySqlTokens.Error, start, startPoint);
			}

			/// <summary>
			/// The client splits statements before the server reads them, so the delimiter ends a word too (END$$).
			/// </summary>
			private bool AtDelimiter ()
			{
				// An exact ordinal match, so a letter delimiter such as GO does not match go.
				return text.Length - position >= delimiter.Length && string.CompareOrdinal(text, position, delimiter, 0, delimiter.Length) == 0;
			}

			private bool StartsWithWord (string word)
			{
				// Ignores case, so delimiter $$ is recognised as well.
				return text.Length - position >= word.Length && string.Compare(text, position, word, 0, word.Length, StringComparison.OrdinalIgnoreCase) == 0;
			}

			private bool IsDelimiterCommandEnd (int index)
			{
				return index < text.Length && (text[index] == ' ' || text[index] == '\t');
			}

			private static bool IsWordChar (char c)
			{
				// && binds tighter than ||: every non-ASCII character that is not whitespace
				// counts, letter or not.
				return char.IsLetterOrDigit(c) || c == '_' || c == '$' || c > '\u007f' && !char.IsWhiteSpace(c);
			}

			private static bool IsHexOrBinaryDigit (char c, bool hex)
			{
				// Uri.IsHexDigit accepts 0-9, a-f and A-F.
				return hex ? Uri.IsHexDigit(c) : c == '0' || c == '1';
			}

			private void Advance ()
			{
				char c = text[position++];
				// \r\n counts as one break: a \r followed by \n is passed over and the \n counts,
				// while a lone \r or \n counts by itself; lineStart then moves past the break, so
				// the column restarts at 0.
				if (c == '\n' || (c == '\r' && Peek() != '\n'))
				{
					line++;
					lineStart = position;
				}
			}

			private void AdvanceBy (int count)
			{
				// Stops at the end of the text, so skipping a closing pair that is not there moves
				// nowhere.
				for (int i = 0; i < count && position < text.Length; i++)
					Advance();
			}

			private void AddComment (int realType, int start, Point startPoint)
			{
				// Leaves lastSignificantType and statementStart untouched, so a comment after a
				// delimiter still lets a following DELIMITER be recognised.
				tokens.Add(new Token(MySqlTokens.Comment, realType, text.Substring(start, position - start), startPoint, Here()));
			}

			private void Add (int type, int start, Point startPoint)
			{
				tokens.Add(new Token(type, type, text.Substring(start, position - start), startPoint, Here()));
				if (type == MySqlTokens.Whitespace)
					return;
				lastSignificantType = type;
				// Every other token, Error included, ends a statement start unless it is a
				// Delimiter or DelimiterCommand.
				statementStart = type == MySqlTokens.Delimiter || type == MySqlTokens.DelimiterCommand;
			}
		}
	}
}
