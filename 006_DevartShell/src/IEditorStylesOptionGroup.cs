using System.Collections.Generic;

namespace Devart.Shell
{
	/// <summary>
	/// The editor's text option group ("Text"): the lexer styles the user customised, by style name, for the light or
	/// the dark visual style.
	/// </summary>
	public interface IEditorStylesOptionGroup
	{
		IDictionary<string, TextElement> GetStyles(bool dark);
	}
}
