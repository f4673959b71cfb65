// Stand-in for DevExpress.XtraBars.LinkPersistInfo and LinksInfo (DevExpress WinForms is not served): the links of a bar
// as the designer lists them; adding one puts its item on the bar.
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

		public LinksInfo(Bar bar)
		{
			this.bar = bar;
		}

		public new void Add(LinkPersistInfo info)
		{
			base.Add(info);
			bar.AddItem(info.Item);
		}

		public new void AddRange(IEnumerable<LinkPersistInfo> infos)
		{
			foreach (LinkPersistInfo info in infos)
				Add(info);
		}
	}
}
