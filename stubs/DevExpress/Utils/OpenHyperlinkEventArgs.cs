// Stand-in for DevExpress.Utils.OpenHyperlinkEventArgs and its handler (DevExpress WinForms is not served): a link in a
// hypertext label is about to open; Handled stops the default opening.
using System;

namespace DevExpress.Utils
{
	public delegate void OpenHyperlinkEventHandler(object sender, OpenHyperlinkEventArgs e);

	public class OpenHyperlinkEventArgs : EventArgs
	{
		public OpenHyperlinkEventArgs(string link)
		{
			Link = link;
		}

		public string Link { get; }

		public bool Handled { get; set; }
	}
}
