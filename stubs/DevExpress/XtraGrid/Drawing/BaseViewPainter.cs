// Stand-in for the DevExpress.XtraGrid painters (DevExpress WinForms is not served): BaseViewPainter, GridPainter,
// BandedGridPainter and ViewDrawArgs. The DataGridView draws the rows; a painter draws over them.
using System.Drawing;
using DevExpress.Utils.Drawing;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Base.ViewInfo;

namespace DevExpress.XtraGrid.Views.Base
{
	public class ViewDrawArgs
	{
		public ViewDrawArgs(GraphicsCache cache, BaseViewInfo viewInfo, Rectangle bounds)
		{
			Cache = cache;
			ViewInfo = viewInfo;
			Bounds = bounds;
		}

		public GraphicsCache Cache { get; }
		public BaseViewInfo ViewInfo { get; }
		public Rectangle Bounds { get; }
		public Graphics Graphics => Cache.Graphics;
	}

	public class BaseViewPainter
	{
		public BaseViewPainter(BaseView view)
		{
			View = view;
		}

		public BaseView View { get; }

		/// <summary>
		/// Draws nothing in this stub, unlike the DevExpress painter, which draws the whole view.
		/// </summary>
		public virtual void Draw(ViewDrawArgs ee)
		{
		}
	}
}

namespace DevExpress.XtraGrid.Drawing
{
	internal static class NamespaceAnchor { }
}

namespace DevExpress.XtraGrid.Views.Grid.Drawing
{
	public class GridPainter : BaseViewPainter
	{
		public GridPainter(GridView view) : base(view)
		{
		}

		public new GridView View => (GridView)base.View;
	}
}

namespace DevExpress.XtraGrid.Views.BandedGrid.Drawing
{
	using DevExpress.XtraGrid.Views.Grid.Drawing;

	public class BandedGridPainter : GridPainter
	{
		public BandedGridPainter(BandedGridView view) : base(view)
		{
		}
	}
}
