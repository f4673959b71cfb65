using System.Collections.Generic;
using System.Drawing;
using QWhale.Syntax;
using QWhale.Syntax.Lexer;

namespace Devart.SytaTor.LanguageService
{
	/// <summary>
	/// The SQL text styles by colour index, as the script views use them: plain text black, keywords (14) blue, strings,
	/// quoted names and comments (15) dark red, system words (46) and functions (47) fuchsia, types (48) blue; the list
	/// counts the indexes there are. Each is a lexer style ("Style" and its index), so the editor's customised colours
	/// can be applied to it.
	/// </summary>
	public class SqlLexerStyleColorer : List<ILexStyle>, ISqlLexerStyleColorer
	{
		public SqlLexerStyleColorer ()
		{
			for (int index = 0; index <= 48; index++)
				Add(new LexStyle("Style" + index, Color.Black));
			this[14].ForeColor = Color.Blue;
			this[15].ForeColor = Color.DarkRed;
			this[46].ForeColor = Color.Fuchsia;
			this[47].ForeColor = Color.Fuchsia;
			this[48].ForeColor = Color.Blue;
		}

		public Color GetColorByToken (int index)
		{
			return index >= 0 && index < Count ? this[index].ForeColor : Color.Black;
		}
	}
}
