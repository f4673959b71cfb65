/*
 * Describes one token type by its name, numeric type and category. Its static helpers sort raw
 * token type numbers into strings and comments by comparing them with the MySqlTokens constants.
 */
namespace Devart.SytaTor.LanguageService.MySql
{
	/// <summary>
	/// A token type's name and category.
	/// </summary>
	public class TokenInfo
	{
		public TokenInfo (string name, int type, TokenCategory category)
		{
			Name = name;
			Type = type;
			Category = category;
		}

		public string Name { get; }

		public int Type { get; }

		public TokenCategory Category { get; }

		public static bool IsString (int type)
		{
			return type == MySqlTokens.String;
		}

		public static bool IsComment (int type)
		{
			// Three token kinds count as comments.
			return type == MySqlTokens.Comment || type == MySqlTokens.LineComment || type == MySqlTokens.BlockComment;
		}
	}
}
