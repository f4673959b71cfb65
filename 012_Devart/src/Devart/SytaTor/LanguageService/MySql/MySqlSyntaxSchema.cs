namespace Devart.SytaTor.LanguageService.MySql
{
	/// <summary>
	/// What the MySQL lexer's token table says of a token type: a keyword's categories are those it has besides being a
	/// keyword (a plain keyword has none). The lexer gives function names no types of their own (they are identifiers), so
	/// no token type is a function.
	/// </summary>
	public class MySqlSyntaxSchema : ISyntaxSchema
	{
		public bool IsKeyword (int tokenType)
		{
			return (Category(tokenType) & TokenCategory.Keyword) != 0;
		}

		public TokenCategory GetTokenCategories (int tokenType)
		{
			return Category(tokenType) & ~TokenCategory.Keyword;
		}

		public bool IsFunction (int tokenType, bool includeKeywords)
		{
			return false;
		}

		/// <summary>
		/// Keywords 14 (types 48), strings, quoted names and comments 15, anything else 0 (plain text).
		/// </summary>
		public int GetTokenInfo (int tokenType)
		{
			TokenCategory category = Category(tokenType);
			if ((category & TokenCategory.Keyword) != 0)
				return (category & TokenCategory.Type) != 0 ? 48 : 14;
			return (category & (TokenCategory.String | TokenCategory.QuotedIdent | TokenCategory.Comment)) != 0 ? 15 : 0;
		}

		private static TokenCategory Category (int tokenType)
		{
			TokenInfo[] categories = MySqlTokens.Categories;
			return tokenType >= 0 && tokenType < categories.Length ? categories[tokenType].Category : TokenCategory.None;
		}
	}
}
