// Stand-in for DevExpress.XtraTab.XtraTabPageCollection (DevExpress WinForms is not served): the pages of an
// XtraTabControl, which are the TabControl's pages.
using System.Collections;
using System.Windows.Forms;

namespace DevExpress.XtraTab
{
	public class XtraTabPageCollection : IEnumerable
	{
		private readonly TabControl owner;

		internal XtraTabPageCollection(TabControl owner)
		{
			this.owner = owner;
		}

		public int Count
		{
			get { return owner.TabPages.Count; }
		}

		public XtraTabPage this[int index]
		{
			get { return (XtraTabPage)owner.TabPages[index]; }
		}

		/// <summary>
		/// Adds a page with the given caption and returns it.
		/// </summary>
		public XtraTabPage Add(string text)
		{
			XtraTabPage page = new XtraTabPage(text);
			owner.TabPages.Add(page);
			return page;
		}

		public void Add(XtraTabPage page)
		{
			owner.TabPages.Add(page);
		}

		public IEnumerator GetEnumerator()
		{
			return owner.TabPages.GetEnumerator();
		}

		public void AddRange(XtraTabPage[] pages)
		{
			foreach (XtraTabPage page in pages)
				Add(page);
		}
	}
}
