using System.Drawing;

namespace Devart.Shell
{
	/// <summary>
	/// One customised editor text style: its colours and font style, and which of them the user set.
	/// </summary>
	public class TextElement : ColoredElement
	{
		public EnabledControls EnabledControls { get; set; }

		public Color ForeColor { get; set; }

		public Color BackColor { get; set; }

		public FontStyle FontStyle { get; set; }

		public string FontName { get; set; }

		public float FontSize { get; set; }
	}
}
