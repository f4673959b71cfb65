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

		/// <summary>The picture on the page's tab.</summary>
		public System.Drawing.Image Image { get; set; }

		/// <summary>The tab's width; 0: as its caption needs.</summary>
		public int TabPageWidth { get; set; }

		private TabControl hiddenFrom;

		/// <summary>Whether the page has a tab: a hidden page is taken out of its tab control and put back (last) when shown.</summary>
		public bool PageVisible
		{
			get { return hiddenFrom == null; }
			set
			{
				if (!value && hiddenFrom == null && Parent is TabControl owner)
				{
					hiddenFrom = owner;
					owner.TabPages.Remove(this);
				}
				else if (value && hiddenFrom != null)
				{
					hiddenFrom.TabPages.Add(this);
					hiddenFrom = null;
				}
			}
		}
	}
}
