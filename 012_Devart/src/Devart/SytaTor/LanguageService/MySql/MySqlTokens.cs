using System;
using System.Collections.Generic;

namespace Devart.SytaTor.LanguageService.MySql
{
	/// <summary>
	/// The MySQL token types. Types below 100 are the kinds of token the lexer reads (names, literals, comments,
	/// punctuation); each keyword has its own type (MySqlTokens.Keywords.cs). Categories is indexed by type.
	/// </summary>
	public static partial class MySqlTokens
	{
		public const int Eof = 0;
		public const int Whitespace = 1;
		public const int Error = 2;
		/// <summary>
		/// Type of every comment; its RealType is LineComment (--, #) or BlockComment (/* */).
		/// </summary>
		public const int Comment = 10;
		public const int LineComment = 11;
		public const int BlockComment = 12;
		/// <summary>
		/// A name in backquotes: `name`.
		/// </summary>
		public const int QuotedIdentifier = 13;
		public const int Number = 14;
		public const int String = 15;
		public const int Identifier = 16;
		/// <summary>
		/// A user or system variable: @name, @'name', @@session.name.
		/// </summary>
		public const int Variable = 17;
		public const int Operator = 18;
		/// <summary>
		/// The statement delimiter in force: ; unless a DELIMITER command changed it.
		/// </summary>
		public const int Delimiter = 26;
		/// <summary>
		/// A whole DELIMITER command line, e.g. "DELIMITER $$"; it ends the statement before it.
		/// </summary>
		public const int DelimiterCommand = 27;
		/// <summary>
		/// The opening of an executable comment, /*! or /*!50001 (MariaDB /*M!); the server runs what it holds, so the text
		/// inside is read as tokens.
		/// </summary>
		public const int ConditionalCommentStart = 28;
		public const int ConditionalCommentEnd = 29;
		public const int LeftParenthesis = 30;
		public const int RightParenthesis = 31;
		public const int Comma = 32;
		/// <summary>
		/// A semicolon while another delimiter is in force (inside a routine body after DELIMITER $$).
		/// </summary>
		public const int Semicolon = 33;
		public const int Dot = 71;

		private static readonly TokenInfo[] categories;
		private static readonly Dictionary<string, TokenInfo> keywordsByName;

		/// <summary>
		/// Runs after the field initializers of both files, so the keyword table is there.
		/// </summary>
		static MySqlTokens ()
		{
			categories = BuildCategories();
			keywordsByName = BuildKeywordsByName();
		}

		/// <summary>
		/// The category of each token type, indexed by type; types that stand for nothing have TokenCategory.None.
		/// </summary>
		public static TokenInfo[] Categories
		{
			get { return categories; }
		}

		/// <summary>
		/// The keyword type of a word (any case), or Identifier.
		/// </summary>
		public static int GetKeywordType (string word)
		{
			return keywordsByName.TryGetValue(word, out TokenInfo info) ? info.Type : Identifier;
		}

		private static TokenInfo[] BuildCategories ()
		{
			int size = 0;
			foreach (TokenInfo keyword in keywords)
				size = Math.Max(size, keyword.Type + 1);
			TokenInfo[] result = new TokenInfo[Math.Max(size, Dot + 1)];
			for (int type = 0; type < result.Length; type++)
				result[type] = new TokenInfo(null, type, TokenCategory.None);
			result[Comment] = new TokenInfo("Comment", Comment, TokenCategory.Comment);
			result[LineComment] = new TokenInfo("LineComment", LineComment, TokenCategory.Comment);
			result[BlockComment] = new TokenInfo("BlockComment", BlockComment, TokenCategory.Comment);
			result[QuotedIdentifier] = new TokenInfo("QuotedIdentifier", QuotedIdentifier, TokenCategory.QuotedIdent);
			result[Number] = new TokenInfo("Number", Number, TokenCategory.Number);
			result[String] = new TokenInfo("String", String, TokenCategory.String);
			result[Identifier] = new TokenInfo("Identifier", Identifier, TokenCategory.Identifier);
			result[Variable] = new TokenInfo("Variable", Variable, TokenCategory.Variable);
			result[Operator] = new TokenInfo("Operator", Operator, TokenCategory.Operator);
			result[Delimiter] = new TokenInfo("Delimiter", Delimiter, TokenCategory.Delimiter);
			result[DelimiterCommand] = new TokenInfo("DelimiterCommand", DelimiterCommand, TokenCategory.Delimiter);
			result[LeftParenthesis] = new TokenInfo("LeftParenthesis", LeftParenthesis, TokenCategory.Operator);
			result[RightParenthesis] = new TokenInfo("RightParenthesis", RightParenthesis, TokenCategory.Operator);
			result[Comma] = new TokenInfo("Comma", Comma, TokenCategory.Operator);
			result[Semicolon] = new TokenInfo("Semicolon", Semicolon, TokenCategory.Operator);
			result[Dot] = new TokenInfo("Dot", Dot, TokenCategory.Operator);
			foreach (TokenInfo keyword in keywords)
				result[keyword.Type] = keyword;
			return result;
		}

		private static Dictionary<string, TokenInfo> BuildKeywordsByName ()
		{
			Dictionary<string, TokenInfo> result = new Dictionary<string, TokenInfo>(StringComparer.OrdinalIgnoreCase);
			foreach (TokenInfo keyword in keywords)
				result.Add(keyword.Name, keyword);
			return result;
		}
	}
}
