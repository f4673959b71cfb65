// Stand-in for DevExpress.XtraTab.Drawing (DevExpress WinForms is not served): the painters of tab headers. The
// Windows Forms TabControl draws its own headers, so these draw only when called.
using DevExpress.Utils.Drawing;
using DevExpress.XtraTab.ViewInfo;

namespace DevExpress.XtraTab.Drawing
{
	public class TabDrawArgs
	{
		public TabDrawArgs(GraphicsCache cache)
		{
			Cache = cache;
		}

		public GraphicsCache Cache { get; }
	}

	public class BaseTabPainter
	{
		public BaseTabPainter(IXtraTab tabControl)
		{
			TabControl = tabControl;
		}

		public IXtraTab TabControl { get; }

		protected virtual void DrawHeaderPage(TabDrawArgs e, BaseTabRowViewInfo row, BaseTabPageViewInfo pageInfo)
		{
		}
	}

	public class SkinTabPainter : BaseTabPainter
	{
		public SkinTabPainter(IXtraTab tabControl)
			: base(tabControl)
		{
		}
	}
}
