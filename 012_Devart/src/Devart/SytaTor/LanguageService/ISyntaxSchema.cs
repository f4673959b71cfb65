namespace Devart.SytaTor.LanguageService
{
	/// <summary>
	/// What the SQL dialect says about a token type: keyword or not, its categories, function or not.
	/// </summary>
	public interface ISyntaxSchema
	{
		bool IsKeyword(int tokenType);

		TokenCategory GetTokenCategories(int tokenType);

		/// <summary>
		/// With includeKeywords a keyword that is also a function name counts as a function.
		/// </summary>
		bool IsFunction(int tokenType, bool includeKeywords);

		/// <summary>
		/// The colour index (ISqlLexerStyleColorer) a token of the type is drawn with.
		/// </summary>
		int GetTokenInfo(int tokenType);
	}
}
