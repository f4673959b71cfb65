using System.Drawing;
using DevExpress.XtraEditors.Drawing;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// A check editor's painter that draws a state image (an error, a warning) in place of the box where the value
	/// calls for one.
	/// </summary>
	internal class StateImageCheckEditPainter : CheckEditPainter
	{
		/// <summary>
		/// The image centred in the cell's width, two pixels below its top.
		/// </summary>
		protected void DrawStateImage(Image image, ControlGraphicsInfoArgs info)
		{
			if (image == null)
				return;
			int x = (info.Bounds.Width - image.Width) / 2 + 1;
			info.Cache.Graphics.DrawImageUnscaled(image, info.Bounds.X + x, info.Bounds.Y + 2);
		}
	}
}
