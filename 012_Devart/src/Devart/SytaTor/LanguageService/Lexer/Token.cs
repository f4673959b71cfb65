/*
 * Immutable token holding two type codes, its text and its start and end points; ToString prints
 * Start.Y, then Start.X.
 */
using System.Drawing;
using Devart.SytaTor.LanguageService.MySql;

namespace Devart.SytaTor.LanguageService.Lexer
{
	public class Token : IToken, Devart.Shell.LanguageService.ICodeToken
	{
		public Token (int type, int realType, string text, Point start, Point end)
		{
			Type = type;
			RealType = realType;
			Text = text;
			Start = start;
			End = end;
		}

		public int Type { get; }

		/// <summary>
		/// The MySQL lexer sets it equal to Type except for comments, where Type is Comment and
		/// RealType tells a line comment from a block comment.
		/// </summary>
		public int RealType { get; }

		public string Text { get; }

		public Point Start { get; }

		public Point End { get; }

		public bool IsEof
		{
			get { return Type == MySqlTokens.Eof; }
		}

		public override string ToString ()
		{
			return string.Format("{0} '{1}' at {2}:{3}", Type, Text, Start.Y, Start.X);
		}
	}
}
