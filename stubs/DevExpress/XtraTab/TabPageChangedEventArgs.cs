// Stand-in for DevExpress.XtraTab.TabPageChangedEventArgs and its handler (DevExpress WinForms is not served): the page
// selected now and the one selected before.
using System;

namespace DevExpress.XtraTab
{
	public delegate void TabPageChangedEventHandler(object sender, TabPageChangedEventArgs e);

	public class TabPageChangedEventArgs : EventArgs
	{
		public TabPageChangedEventArgs(XtraTabPage prevPage, XtraTabPage page)
		{
			PrevPage = prevPage;
			Page = page;
		}

		public XtraTabPage PrevPage { get; }

		public XtraTabPage Page { get; }
	}
}
