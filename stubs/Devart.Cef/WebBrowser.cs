// Stand-in for Devart.Cef.WebBrowser, the maker's embedded Chromium browser (not served): a Windows Forms
// WebBrowser that raises LoadEnd when a page has loaded, and hands the page's DOM events to the handlers added by
// event name (the first parameter is the id of the element that raised it).
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Devart.Cef
{
	public partial class WebBrowser : System.Windows.Forms.WebBrowser
	{
		private readonly Dictionary<string, EventHandler<HandlerEventArgs>> handlers = new Dictionary<string, EventHandler<HandlerEventArgs>>(StringComparer.OrdinalIgnoreCase);

		public WebBrowser ()
		{
			DocumentCompleted += OnDocumentCompleted;
		}

		public event EventHandler<LoadEndEventArgs> LoadEnd;

		public void AddEventHandler (string eventName, EventHandler<HandlerEventArgs> handler)
		{
			handlers[eventName] = handler;
			AttachHandler(eventName);
		}

		public void RemoveEventHandler (string eventName)
		{
			handlers.Remove(eventName);
		}

		private void OnDocumentCompleted (object sender, WebBrowserDocumentCompletedEventArgs e)
		{
			foreach (string eventName in handlers.Keys)
				AttachHandler(eventName);
			LoadEnd?.Invoke(this, new LoadEndEventArgs(e.Url == null ? null : e.Url.ToString()));
		}

		/// <summary>
		/// Listens to the event on every element of the loaded page.
		/// </summary>
		private void AttachHandler (string eventName)
		{
			if (Document == null || Document.All == null)
				return;
			string domEvent = eventName.StartsWith("on", StringComparison.OrdinalIgnoreCase) ? eventName.ToLowerInvariant() : "on" + eventName.ToLowerInvariant();
			foreach (HtmlElement element in Document.All)
			{
				HtmlElement source = element;
				if (string.IsNullOrEmpty(source.Id))
					continue;
				source.AttachEventHandler(domEvent, (s, a) => Raise(eventName, source.Id));
			}
		}

		private void Raise (string eventName, string elementId)
		{
			EventHandler<HandlerEventArgs> handler;
			if (handlers.TryGetValue(eventName, out handler))
				handler(this, new HandlerEventArgs(eventName, new[] { elementId }));
		}
	}
}
