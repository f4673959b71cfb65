// Stand-in for Devart.Cef.WinForms.BrowserHost (the embedded browser is not served): the control that holds the
// browser, filling it, and opens StartUrl.
using System.Windows.Forms;

namespace Devart.Cef.WinForms
{
	public class BrowserHost : Control
	{
		public BrowserHost()
		{
			WebBrowser = new WebBrowser { Dock = DockStyle.Fill };
			Controls.Add(WebBrowser);
		}

		public WebBrowser WebBrowser { get; }

		public string StartUrl
		{
			get { return WebBrowser.StartUrl; }
			set { WebBrowser.StartUrl = value; }
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				WebBrowser.Dispose();
			base.Dispose(disposing);
		}
	}
}
