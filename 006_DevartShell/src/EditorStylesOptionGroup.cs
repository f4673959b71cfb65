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

		/// <summary>
		/// FontColorsOptions: the font and colour elements by name; "Code" is the code editor's text (its font).
		/// </summary>
		public EditorStylesOptionGroup()
		{
			SortedList<string, ColoredElement> elements = new SortedList<string, ColoredElement>();
			elements.Add("Code", new TextElement { FontName = "Courier New", FontSize = 10f, ForeColor = System.Drawing.SystemColors.WindowText, BackColor = System.Drawing.SystemColors.Window });
			AddOption("FontColorsOptions", elements);
		}

		public IDictionary<string, TextElement> GetStyles(bool dark)
		{
			return dark ? darkStyles : lightStyles;
		}
	}
}
