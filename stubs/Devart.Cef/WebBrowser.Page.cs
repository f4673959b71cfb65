// Stand-in for the page members of Devart.Cef.WebBrowser (the embedded browser is not served): an HTML string loaded
// as the page (and kept, as Html), script run in it, the page's events cleared, and the keys and context menu handed to
// the program before the page sees them (PreKeyEvent for key presses; BeforeContextMenu: a handler that empties the
// menu turns the page's context menu off). The Windows Forms browser has no find-in-page: Find keeps nothing.
using System;
using System.Windows.Forms;
using Xilium.CefGlue;

namespace Devart.Cef
{
	public partial class WebBrowser
	{
		private EventHandler<BeforeContextMenuEventArgs> beforeContextMenu;

		public string StartUrl { get; set; } = "about:blank";

		public bool DisableNextBackButtonNavigation { get; set; }

		/// <summary>Raised when the browser process restarts; the Windows Forms browser never does.</summary>
		public event EventHandler Recreated;

		public event EventHandler<KeyboardEventArgs> PreKeyEvent;

		public event EventHandler<BeforeContextMenuEventArgs> BeforeContextMenu
		{
			add
			{
				beforeContextMenu += value;
				BeforeContextMenuEventArgs e = new BeforeContextMenuEventArgs(new CefMenuModel());
				beforeContextMenu(this, e);
				IsWebBrowserContextMenuEnabled = e.Model.Count > 0;
			}
			remove { beforeContextMenu -= value; }
		}

		/// <summary>
		/// The page last loaded from a string (the Windows Forms browser of Mono renders and keeps none).
		/// </summary>
		public string Html { get; private set; }

		public void LoadString(string html, string url)
		{
			Html = html ?? string.Empty;
			DocumentText = Html;
		}

		public void ExecuteJavaScript(string code)
		{
			Document?.InvokeScript("eval", new object[] { code });
		}

		public void ClearEvents()
		{
			handlers.Clear();
		}

		public void CloseBrowser()
		{
			Stop();
		}

		public void Find(int identifier, string searchText, bool forward, bool matchCase, bool findNext)
		{
		}

		protected override void OnPreviewKeyDown(PreviewKeyDownEventArgs e)
		{
			base.OnPreviewKeyDown(e);
			CefEventFlags modifiers = (e.Shift ? CefEventFlags.ShiftDown : CefEventFlags.None) | (e.Control ? CefEventFlags.ControlDown : CefEventFlags.None) | (e.Alt ? CefEventFlags.AltDown : CefEventFlags.None);
			PreKeyEvent?.Invoke(this, new KeyboardEventArgs(new CefKeyEvent { EventType = CefKeyEventType.RawKeyDown, Modifiers = modifiers, WindowsKeyCode = (int)e.KeyCode, NativeKeyCode = e.KeyValue }));
		}
	}
}
