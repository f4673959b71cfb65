using System;

namespace Devart.SytaTor.Shell.Output
{
	/// <summary>
	/// A text written to an output pane.
	/// </summary>
	public class OutputEventArgs : EventArgs
	{
		public OutputEventArgs (string text)
		{
			Text = text;
		}

		public string Text { get; }
	}
}
