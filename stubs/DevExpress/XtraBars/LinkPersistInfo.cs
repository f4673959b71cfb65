// Stand-in for DevExpress.XtraBars.LinkPersistInfo and LinksInfo (DevExpress WinForms is not served): the links of a bar
// or a popup menu as the designer lists them; adding one puts its item on the bar or in the menu (inserting it, at that
// place in the menu).
using System.Collections.Generic;

namespace DevExpress.XtraBars
{
	public class LinkPersistInfo
	{
		public LinkPersistInfo(BarItem item, bool beginGroup)
		{
			Item = item;
			BeginGroup = beginGroup;
		}

		public LinkPersistInfo(BarItem item)
			: this(item, false)
		{
		}

		public BarItem Item { get; }

		public bool BeginGroup { get; }
	}

	public class LinksInfo : List<LinkPersistInfo>
	{
		private readonly Bar bar;
		private readonly PopupMenu menu;
		private readonly BarCustomContainerItem container;

		public LinksInfo(Bar bar)
		{
			this.bar = bar;
		}

		public LinksInfo(PopupMenu menu)
		{
			this.menu = menu;
		}

		public LinksInfo(BarCustomContainerItem container)
		{
			this.container = container;
		}

		public new void Add(LinkPersistInfo info)
		{
			base.Add(info);
			if (bar != null)
				bar.AddItem(info.Item);
			else if (container != null)
				container.AddItem(info.Item);
			else
				menu.AddItem(info.Item);
		}

		public new void Insert(int index, LinkPersistInfo info)
		{
			if (bar != null || container != null)
			{
				Add(info);
				return;
			}
			base.Insert(index, info);
			BarItemLink link = menu.AddItem(info.Item);
			menu.ItemLinks.Remove(link);
			menu.ItemLinks.Insert(index, link);
		}

		/// <summary>Lists a link already put in the menu.</summary>
		internal void Record(LinkPersistInfo info)
		{
			base.Add(info);
		}

		public new void AddRange(IEnumerable<LinkPersistInfo> infos)
		{
			foreach (LinkPersistInfo info in infos)
				Add(info);
		}
	}
}
