using System.Windows.Forms;

namespace Devart.Shell
{
	/// <summary>
	/// A mouse action in a text editor, at a text position.
	/// A mouse action in a text editor: the button and where it was.
	/// </summary>
	public class TextMouseEventArgs : MouseEventArgs
	{
		public TextMouseEventArgs(MouseButtons button, int clicks, int x, int y, int delta)
			: base(button, clicks, x, y, delta)
		{
		}
	}
}
