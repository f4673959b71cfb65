using System.Drawing;

namespace Devart.SytaTor.LanguageService.Lexer
{
	/// <summary>
	/// One token. Start and End are zero-based (X column, Y line); End is just past the last character. Type is what the
	/// token stands for, RealType what the lexer read: for a comment Type is the comment type and RealType tells a line
	/// comment from a block comment; for all other tokens they are the same.
	/// </summary>
	public interface IToken
	{
		int Type { get; }

		int RealType { get; }

		string Text { get; }

		Point Start { get; }

		Point End { get; }

		bool IsEof { get; }
	}
}
