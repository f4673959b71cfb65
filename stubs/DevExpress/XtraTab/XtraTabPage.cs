// Stand-in for DevExpress.XtraTab.XtraTabPage (DevExpress WinForms is not served): a TabPage.
using System.Windows.Forms;

namespace DevExpress.XtraTab
{
	public class XtraTabPage : TabPage, IXtraTabPage
	{
		public XtraTabPage()
		{
		}

		public XtraTabPage(string text)
			: base(text)
		{
		}

		public IXtraTab TabControl => Parent as IXtraTab;

		/// <summary>The hint of the page's tab.</summary>
		public string Tooltip
		{
			get { return ToolTipText; }
			set { ToolTipText = value; }
		}
	}
}
