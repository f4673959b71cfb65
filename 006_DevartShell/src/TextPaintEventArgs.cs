using System;
using System.Drawing;

namespace Devart.Shell
{
	/// <summary>
	/// Raised by a code editor after it painted its text: the graphics it painted with.
	/// </summary>
	public class TextPaintEventArgs : EventArgs
	{
		public TextPaintEventArgs(Graphics graphics)
		{
			Graphics = graphics;
		}

		public Graphics Graphics { get; }
	}
}
