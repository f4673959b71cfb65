// Stand-in for DevExpress.XtraTab.ViewInfo (DevExpress WinForms is not served): a tab control's header layout — its
// rows of page headers and each header's bounds and state.
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DevExpress.Utils;

namespace DevExpress.XtraTab.ViewInfo
{
	public class BaseTabControlViewInfo
	{
		public BaseTabControlViewInfo(XtraTabControl tabControl)
		{
			HeaderInfo = new BaseTabHeaderViewInfo(tabControl);
		}

		public BaseTabHeaderViewInfo HeaderInfo { get; }
	}

	public class BaseTabHeaderViewInfo
	{
		private readonly XtraTabControl tabControl;

		public BaseTabHeaderViewInfo(XtraTabControl tabControl)
		{
			this.tabControl = tabControl;
		}

		/// <summary>Each page's header as the control lays it out now.</summary>
		public PageViewInfoCollection AllPages
		{
			get
			{
				PageViewInfoCollection pages = new PageViewInfoCollection();
				for (int i = 0; i < tabControl.TabPages.Count; i++)
				{
					XtraTabPage page = tabControl.TabPages[i];
					pages.Add(new BaseTabPageViewInfo(page, tabControl.IsHandleCreated ? tabControl.GetTabRect(i) : Rectangle.Empty, tabControl.SelectedTabPage == page));
				}
				return pages;
			}
		}
	}

	public class PageViewInfoCollection : List<BaseTabPageViewInfo>
	{
	}

	public class BaseTabRowViewInfo
	{
	}

	public class BaseTabPageViewInfo
	{
		public BaseTabPageViewInfo(IXtraTabPage page, Rectangle bounds, bool isActiveState)
		{
			Page = page;
			Bounds = Content = bounds;
			IsActiveState = isActiveState;
		}

		public IXtraTabPage Page { get; }

		public Rectangle Bounds { get; }

		public Rectangle Content { get; }

		public bool IsActiveState { get; }

		public AppearanceObject PaintAppearance { get; } = new AppearanceObject();
	}
}
