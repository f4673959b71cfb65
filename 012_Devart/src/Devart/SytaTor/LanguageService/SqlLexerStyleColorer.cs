using System.Collections.Generic;
using System.Drawing;

namespace Devart.SytaTor.LanguageService
{
	/// <summary>
	/// The SQL text colours by colour index, as the script views use them: plain text black, keywords (14) blue, strings,
	/// quoted names and comments (15) dark red, system words (46) and functions (47) fuchsia, types (48) blue; the list
	/// counts the indexes there are.
	/// </summary>
	public class SqlLexerStyleColorer : List<Color>, ISqlLexerStyleColorer
	{
		public SqlLexerStyleColorer ()
		{
			for (int index = 0; index <= 48; index++)
				Add(Color.Black);
			this[14] = Color.Blue;
			this[15] = Color.DarkRed;
			this[46] = Color.Fuchsia;
			this[47] = Color.Fuchsia;
			this[48] = Color.Blue;
		}

		public Color GetColorByToken (int index)
		{
			return index >= 0 && index < Count ? this[index] : Color.Black;
		}
	}
}
