// Stand-in for DevExpress.XtraTab.TabPageChangingEventArgs (DevExpress WinForms is not served): the page a tab control
// is about to show instead of the current one; a handler may cancel.
using System.ComponentModel;

namespace DevExpress.XtraTab
{
	public delegate void TabPageChangingEventHandler(object sender, TabPageChangingEventArgs e);

	public class TabPageChangingEventArgs : CancelEventArgs
	{
		public TabPageChangingEventArgs(XtraTabPage prevPage, XtraTabPage page)
		{
			PrevPage = prevPage;
			Page = page;
		}

		public XtraTabPage PrevPage { get; }

		public XtraTabPage Page { get; }
	}
}
