using System.Drawing;

namespace Devart.SytaTor.UI
{
	/// <summary>
	/// Draws a database's category mark in the source or target picture of a document's top panel.
	/// </summary>
	public class SourceTargetPanelCategoryPainter
	{
		/// <summary>
		/// Draws the image at the right edge of the control whose bounds (in its parent) are given, its top at the parent's
		/// y coordinate top; graphics are the control's own.
		/// </summary>
		public void DrawCategory(Graphics graphics, Image image, Rectangle bounds, int top)
		{
			graphics.DrawImage(image, bounds.Width - image.Width, top - bounds.Top, image.Width, image.Height);
		}
	}
}
