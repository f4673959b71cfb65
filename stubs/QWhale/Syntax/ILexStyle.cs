// Stand-in for QWhale.Syntax.ILexStyle (the QWhale syntax editor is not served): how the lexer draws one kind of
// token: its name, colours and font style.
using System.Drawing;

namespace QWhale.Syntax
{
	public interface ILexStyle
	{
		string Name { get; }

		Color ForeColor { get; set; }

		Color BackColor { get; set; }

		FontStyle FontStyle { get; set; }
	}
}
