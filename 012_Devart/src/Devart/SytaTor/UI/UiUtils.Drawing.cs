using System.Drawing;
using System.Windows.Forms;

namespace Devart.SytaTor.UI
{
	public static partial class UiUtils
	{
		/// <summary>
		/// Draws the image in the bounds; a disabled one greyed.
		/// </summary>
		public static void DrawImage(Graphics graphics, Image image, Rectangle bounds, bool disabled)
		{
			if (image == null)
				return;
			if (disabled)
				ControlPaint.DrawImageDisabled(graphics, image, bounds.X, bounds.Y, Color.Transparent);
			else
				graphics.DrawImage(image, bounds);
		}
	}
}
