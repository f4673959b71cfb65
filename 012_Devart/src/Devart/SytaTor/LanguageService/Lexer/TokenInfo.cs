using System.Drawing;

namespace Devart.SytaTor.LanguageService.Lexer
{
	/// <summary>
	/// One token of a text: its type and where it starts and ends (X the column, Y the line from 0; End
	/// is just past the token).
	/// </summary>
	public class TokenInfo
	{
		public TokenInfo(TokenType type, Point start, Point end)
		{
			Type = type;
			Start = start;
			End = end;
		}

		public TokenType Type { get; }

		public Point Start { get; }

		public Point End { get; }

		public static bool IsComment(TokenType type)
		{
			return type == TokenType.LineComment || type == TokenType.BlockComment;
		}
	}
}
