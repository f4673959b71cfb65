// Stand-in for DevExpress.XtraEditors.Drawing.ControlGraphicsInfoArgs (DevExpress WinForms is not served): what an
// editor's painter draws (its view info) and where.
using System.Drawing;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.ViewInfo;

namespace DevExpress.XtraEditors.Drawing
{
	public class ControlGraphicsInfoArgs
	{
		public ControlGraphicsInfoArgs(BaseEditViewInfo viewInfo, GraphicsCache cache, Rectangle bounds)
		{
			ViewInfo = viewInfo;
			Cache = cache;
			Bounds = bounds;
		}

		public BaseEditViewInfo ViewInfo { get; }

		public GraphicsCache Cache { get; }

		public Rectangle Bounds { get; }
	}
}
