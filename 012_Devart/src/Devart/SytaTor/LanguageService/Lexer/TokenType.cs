namespace Devart.SytaTor.LanguageService.Lexer
{
	public enum TokenType
	{
		Text,
		LineComment,
		BlockComment,
		String,
		QuotedIdentifier
	}
}
