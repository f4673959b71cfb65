using System;

namespace Devart.Shell
{
	/// <summary>
	/// A text editor's text changed.
	/// </summary>
	public class TextChangedEventArgs : EventArgs
	{
	}
}
