// Stand-in for Devart.Cef.KeyboardEventArgs (the embedded browser is not served): a key event before the page sees it.
using System;
using Xilium.CefGlue;

namespace Devart.Cef
{
	public class KeyboardEventArgs : EventArgs
	{
		public KeyboardEventArgs(CefKeyEvent keyEvent)
		{
			Event = keyEvent;
		}

		public CefKeyEvent Event { get; }
	}
}
