using System.Collections.Generic;

namespace Devart.Shell
{
	/// <summary>
	/// The editor's text styles ("Text"): the lexer styles the user customised, for the light and the dark visual
	/// style; none until the user changes one.
	/// </summary>
	[OptionGroup(Name = "Text")]
	public class EditorStylesOptionGroup : OptionGroup, IEditorStylesOptionGroup
	{
		private readonly Dictionary<string, TextElement> lightStyles = new Dictionary<string, TextElement>();
		private readonly Dictionary<string, TextElement> darkStyles = new Dictionary<string, TextElement>();

		public IDictionary<string, TextElement> GetStyles(bool dark)
		{
			return dark ? darkStyles : lightStyles;
		}
	}
}
