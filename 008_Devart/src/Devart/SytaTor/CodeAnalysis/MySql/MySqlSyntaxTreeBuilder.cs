using System;
using System.Collections.Generic;
using System.Drawing;
using Antlr4.Runtime;
using Antlr4.Runtime.Tree;
using Devart.Shell;
using Devart.SytaTor.LanguageService;
using Devart.SytaTor.LanguageService.MySql;
using Devart.SytaTor.Parser;
using StartParseRule = Devart.SytaTor.Repository.StartParseRule;
using SqlToken = Devart.SytaTor.LanguageService.Lexer.IToken;

namespace Devart.SytaTor.CodeAnalysis.MySql
{
	/// <summary>
	/// A plain tree over the MySQL lexer's tokens, not a full grammar: the root holds one node a statement (the tokens up to
	/// a delimiter, or a DELIMITER command), each holding its tokens without whitespace and comments. A token the lexer
	/// could not read (an unclosed string, name or comment, a stray character) becomes an error node and a syntax error.
	/// </summary>
	public class MySqlSyntaxTreeBuilder : ISyntaxTreeBuilder
	{
		public event EventHandler<SyntaxErrorEventArgs> Error;

		public IParseTree BuildTree(ISqlTokenSource tokenSource, StartParseRule startRule)
		{
			ParserRuleContext script = new ParserRuleContext();
			ParserRuleContext statement = null;
			foreach (SqlToken token in tokenSource.AsEnumerable())
			{
				if (token.IsEof || token.Type == MySqlTokens.Whitespace || token.Type == MySqlTokens.LineComment || token.Type == MySqlTokens.BlockComment)
					continue;
				if (statement == null)
				{
					statement = new ParserRuleContext(script, 0);
					script.AddChild(statement);
				}
				IToken node = ToAntlrToken(token);
				if (token.Type == MySqlTokens.Error)
				{
					statement.AddErrorNode(node);
					OnError(new SyntaxException(Describe(token.Text), new TextSpan(token.Start, token.End)));
				}
				else
					statement.AddChild(node);
				if (token.Type == MySqlTokens.Delimiter || token.Type == MySqlTokens.DelimiterCommand)
					statement = null;
			}
			return script;
		}

		private static IToken ToAntlrToken(SqlToken token)
		{
			return new CommonToken(token.Type, token.Text) { Line = token.Start.Y + 1, Column = token.Start.X };
		}

		private static string Describe(string text)
		{
			if (text.StartsWith("/*", StringComparison.Ordinal))
				return "Unclosed comment.";
			if (text.StartsWith("'", StringComparison.Ordinal) || text.StartsWith("\"", StringComparison.Ordinal) || (text.StartsWith("@", StringComparison.Ordinal) && text.Length > 1 && !char.IsLetterOrDigit(text[text.Length - 1])))
				return "Unclosed string literal.";
			if (text.StartsWith("`", StringComparison.Ordinal))
				return "Unclosed quoted identifier.";
			if (text.StartsWith("DELIMITER", StringComparison.OrdinalIgnoreCase))
				return "DELIMITER must be followed by a delimiter.";
			return string.Format("Unexpected character '{0}'.", text);
		}

		protected virtual void OnError(SyntaxException exception)
		{
			Error?.Invoke(this, new SyntaxErrorEventArgs(exception));
		}
	}
}
