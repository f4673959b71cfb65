/*
 * Checks how the MySQL lexer splits text into tokens: line, block and executable comments, quoted
 * strings and names with their escapes, error tokens for unterminated text, the DELIMITER command,
 * keywords, numbers, variables and line/column positions. Every test goes through Tokens, which
 * lexes the text and drops whitespace tokens, so each expected sequence lists only meaningful
 * tokens and ends with Eof. Types reduces those tokens to their type codes so sequences compare as
 * int arrays.
 */
using System.Linq;
using Devart.SytaTor.LanguageService.Lexer;
using Devart.SytaTor.LanguageService.MySql;
using Xunit;

namespace BackEnd.Tests
{
	public class MySqlLexerTests
	{
		/// <summary>
		/// A new lexer is made on every call, so no lexer instance is shared between tests. The
		/// ignoreErrors flag goes straight to GetTokens. Whitespace is filtered by Type, so
		/// comments, whose Type is Comment, stay in the list.
		/// </summary>
		private static IToken[] Tokens (string text, bool ignoreErrors = false)
		{
			return new MySqlLexer().GetTokens(text, ignoreErrors).AsEnumerable().Where(t => t.Type != MySqlTokens.Whitespace).ToArray();
		}

		/// <summary>
		/// Uses the same filtering as Tokens and keeps only each token's Type.
		/// </summary>
		private static int[] Types (string text, bool ignoreErrors = false)
		{
			return Tokens(text, ignoreErrors).Select(t => t.Type).ToArray();
		}

		[Fact]
		public void CommentsKeepTheirKindInRealType ()
		{
			// The text holds both line-comment forms, a block comment that spans a newline, and
			// then "--x" with no space after the dashes.
			IToken[] tokens = Tokens("-- a\n#b\n/* c\n d */--x");
			// RealType keeps the specific comment kind, while Type, checked next, folds all three
			// into Comment.
			Assert.Equal(new[] { MySqlTokens.LineComment, MySqlTokens.LineComment, MySqlTokens.BlockComment }, tokens.Take(3).Select(t => t.RealType));
			Assert.All(tokens.Take(3), t => Assert.Equal(MySqlTokens.Comment, t.Type));
			// The block comment's text keeps its newline and both delimiters, so a multi-line
			// comment is a single token.
			Assert.Equal("/* c\n d */", tokens[2].Text);
			// "--" without a space after it is two minus signs.
			Assert.Equal(new[] { MySqlTokens.Operator, MySqlTokens.Operator, MySqlTokens.Identifier, MySqlTokens.Eof }, tokens.Skip(3).Select(t => t.Type));
		}

		[Fact]
		public void ExecutableCommentContentIsRead ()
		{
			Assert.Equal(
				new[] { MySqlTokens.ConditionalCommentStart, MySqlTokens.Set, MySqlTokens.Identifier, MySqlTokens.Identifier, MySqlTokens.ConditionalCommentEnd, MySqlTokens.Delimiter, MySqlTokens.Eof },
				Types("/*!40101 SET NAMES utf8 */;"));
			Assert.Equal("/*!40101", Tokens("/*!40101 SET NAMES utf8 */;")[0].Text);
		}

		[Fact]
		public void StringsAndNamesTakeTheirEscapes ()
		{
			// Verbatim input holds a backslash escape and a doubled quote in single quotes, a
			// backslash escape in double quotes, a doubled backtick in a quoted name, and the N
			// and X prefixes.
			IToken[] tokens = Tokens(@"'it\'s' 'it''s' ""a\""b"" `na``me` N'x' X'1F'");
			// Each escaped quote stays inside its token, so six tokens come out, each with its raw
			// text including quotes and prefix.
			Assert.Equal(new[] { @"'it\'s'", "'it''s'", @"""a\""b""", "`na``me`", "N'x'", "X'1F'" }, tokens.Take(6).Select(t => t.Text));
			// Double-quoted text is a String, not a name. The X'..' literal lexes as a Number,
			// while N'..' stays a String.
			Assert.Equal(new[] { MySqlTokens.String, MySqlTokens.String, MySqlTokens.String, MySqlTokens.QuotedIdentifier, MySqlTokens.String, MySqlTokens.Number }, tokens.Take(6).Select(t => t.Type));
		}

		[Fact]
		public void UnterminatedTextIsAnErrorUnlessErrorsAreIgnored ()
		{
			// With errors reported, the unterminated string becomes one Error token, and lexing
			// still ends with Eof.
			Assert.Equal(new[] { MySqlTokens.Select, MySqlTokens.Error, MySqlTokens.Eof }, Types("SELECT 'abc"));
			// With ignoreErrors set, the same text yields a String that runs to the end of the
			// input.
			Assert.Equal(new[] { MySqlTokens.Select, MySqlTokens.String, MySqlTokens.Eof }, Types("SELECT 'abc", true));
			Assert.Equal(new[] { MySqlTokens.Error, MySqlTokens.Eof }, Types("/* open"));
		}

		[Fact]
		public void DelimiterCommandChangesTheDelimiter ()
		{
			// The script switches the delimiter to $$ and back to ;, with a semicolon inside the
			// BEGIN...END body.
			IToken[] tokens = Tokens("DELIMITER $$\nBEGIN SELECT 1; END$$\ndelimiter ;\nSELECT 2;");
			Assert.Equal(MySqlTokens.DelimiterCommand, tokens[0].Type);
			// The whole command, keyword and new delimiter together, is one token.
			Assert.Equal("DELIMITER $$", tokens[0].Text);
			// While $$ is the delimiter, the ; inside the body is a plain Semicolon and $$ is the
			// Delimiter. After the lower-case "delimiter ;", a ; is the Delimiter again.
			Assert.Equal(new[] { MySqlTokens.Begin, MySqlTokens.Select, MySqlTokens.Number, MySqlTokens.Semicolon, MySqlTokens.End, MySqlTokens.Delimiter, MySqlTokens.DelimiterCommand, MySqlTokens.Select, MySqlTokens.Number, MySqlTokens.Delimiter, MySqlTokens.Eof },
				tokens.Skip(1).Select(t => t.Type));
			// DELIMITER is a command only where a statement starts.
			Assert.Equal(MySqlTokens.Identifier, Tokens("SELECT delimiter FROM t")[1].Type);
		}

		[Fact]
		public void KeywordsNamesAndNumbers ()
		{
			// Keywords match whatever their case. A keyword after a dot (db.select) is an
			// Identifier. ">=" is one Operator, and 1.5e3 is one Number.
			Assert.Equal(new[] { MySqlTokens.Delete, MySqlTokens.From, MySqlTokens.Identifier, MySqlTokens.Dot, MySqlTokens.Identifier, MySqlTokens.Where, MySqlTokens.Identifier, MySqlTokens.Operator, MySqlTokens.Number, MySqlTokens.Eof },
				Types("delete From db.select WHERE a>=1.5e3"));
			// A 0x hex literal and a decimal starting with a dot are Numbers. 1st_table starts
			// with a digit but is an Identifier. "@" with a backquoted name and "@@" with a dotted
			// scope are each a single Variable token.
			Assert.Equal(new[] { MySqlTokens.Number, MySqlTokens.Number, MySqlTokens.Identifier, MySqlTokens.Variable, MySqlTokens.Variable, MySqlTokens.Eof },
				Types("0x1F .5 1st_table @`my var` @@session.sql_mode"));
			// Pins the numeric code of Truncate; the Categories table, indexed by that code, must
			// mark it as a statement keyword.
			Assert.Equal(1605, MySqlTokens.Truncate);
			Assert.True((MySqlTokens.Categories[MySqlTokens.Truncate].Category & Devart.SytaTor.LanguageService.TokenCategory.Statement) != 0);
		}

		[Fact]
		public void PositionsAreLineAndColumn ()
		{
			IToken[] tokens = Tokens("SELECT\r\n  a,\n\tb");
			Assert.Equal(new System.Drawing.Point(2, 1), tokens[1].Start);
			// End is one column past the last character, so a one-letter token at column 2 ends at
			// 3.
			Assert.Equal(new System.Drawing.Point(3, 1), tokens[1].End);
			Assert.Equal(new System.Drawing.Point(1, 2), tokens[3].Start);
			// The list always ends with Eof, even after whitespace is filtered out.
			Assert.True(tokens.Last().IsEof);
		}
	}
}
