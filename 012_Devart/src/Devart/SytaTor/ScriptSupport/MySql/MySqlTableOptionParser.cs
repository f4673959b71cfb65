/*
 * Extracts the ENGINE, CONNECTION and COMMENT options from the text of a MySQL CREATE TABLE
 * statement. The MySQL lexer splits the text into tokens, and whitespace and comment tokens are
 * dropped. A single pass then tracks parenthesis depth, so only tokens outside the column list can
 * name an option. Each option's value is the token that follows it, skipping an optional '='. A
 * null statement is read as empty and yields empty options.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Devart.Shell;
using Devart.SytaTor.LanguageService.Lexer;
using Devart.SytaTor.LanguageService.MySql;

namespace Devart.SytaTor.ScriptSupport.MySql
{
	/// <summary>
	/// Reads the table options (ENGINE, CONNECTION, COMMENT) of a CREATE TABLE statement.
	/// </summary>
	public class MySqlTableOptionParser
	{
		/// <summary>
		/// The container is accepted but not used.
		/// </summary>
		public MySqlTableOptionParser(IIocContainer container)
		{
		}

		public TableOptions ParseOptions(string createTable)
		{
			TableOptions options = new TableOptions();
			List<IToken> tokens = new MySqlLexer().GetTokens(createTable ?? string.Empty, true).AsEnumerable()
				.Where(t => t.Type != MySqlTokens.Whitespace && t.Type != MySqlTokens.Comment).ToList();
			int depth = 0;
			for (int i = 0; i < tokens.Count; i++)
			{
				if (tokens[i].Type == MySqlTokens.LeftParenthesis)
					depth++;
				else if (tokens[i].Type == MySqlTokens.RightParenthesis)
					depth--;
				// Tokens inside parentheses and quoted identifiers cannot name an option, so a
				// column COMMENT at depth 1 or a column named `comment` is skipped.
				if (depth != 0 || tokens[i].Type == MySqlTokens.QuotedIdentifier)
					continue;
				// For COMMENT='x' the value is two tokens on; for COMMENT 'x' it is the next
				// token. An option name with nothing after it ends the scan.
				int value = i + 1 < tokens.Count && tokens[i + 1].Text == "=" ? i + 2 : i + 1;
				if (value >= tokens.Count)
					break;
				string text = tokens[i].Text;
				if (string.Equals(text, "ENGINE", StringComparison.OrdinalIgnoreCase))
					options.Engine = tokens[value].Text;
				else if (string.Equals(text, "CONNECTION", StringComparison.OrdinalIgnoreCase))
					options.Connection = Unquote(tokens[value].Text);
				else if (string.Equals(text, "COMMENT", StringComparison.OrdinalIgnoreCase))
					options.Comment = Unquote(tokens[value].Text);
			}
			return options;
		}

		private static string Unquote(string text)
		{
			// Strips matching outer quotes, then collapses doubled quotes and doubled backslashes,
			// so 'it''s' becomes it's; a text without matching quotes is returned unchanged.
			if (text.Length >= 2 && (text[0] == '\'' || text[0] == '"') && text[text.Length - 1] == text[0])
				return text.Substring(1, text.Length - 2).Replace(new string(text[0], 2), text[0].ToString()).Replace("\\\\", "\\");
			return text;
		}
	}
}
