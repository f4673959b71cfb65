// Stand-in for Devart.Cef.BeforeContextMenuEventArgs (the embedded browser is not served): the context menu about to
// show over the page, which a handler may empty.
using System;
using Xilium.CefGlue;

namespace Devart.Cef
{
	public class BeforeContextMenuEventArgs : EventArgs
	{
		public BeforeContextMenuEventArgs(CefMenuModel model)
		{
			Model = model;
		}

		public CefMenuModel Model { get; }
	}
}
