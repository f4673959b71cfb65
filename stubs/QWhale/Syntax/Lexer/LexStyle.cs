// Stand-in for the lexer style of QWhale.Syntax.Lexer (the QWhale syntax editor is not served): a named style with its
// colours and font style.
using System.Drawing;

namespace QWhale.Syntax.Lexer
{
	public class LexStyle : ILexStyle
	{
		public LexStyle (string name, Color foreColor)
		{
			Name = name;
			ForeColor = foreColor;
		}

		public string Name { get; }

		public Color ForeColor { get; set; }

		public Color BackColor { get; set; }

		public FontStyle FontStyle { get; set; }
	}
}
