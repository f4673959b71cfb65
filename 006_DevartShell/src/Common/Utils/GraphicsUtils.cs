using System.Drawing.Drawing2D;

namespace Devart.Shell.Common.Utils
{
	/// <summary>
	/// Shapes the shell draws with.
	/// </summary>
	public static class GraphicsUtils
	{
		/// <summary>
		/// A rectangle with its corners rounded by the radius.
		/// </summary>
		public static GraphicsPath CreateRoundedPath(int x, int y, int width, int height, int radius)
		{
			int diameter = radius * 2;
			GraphicsPath path = new GraphicsPath();
			path.AddArc(x, y, diameter, diameter, 180, 90);
			path.AddArc(x + width - diameter, y, diameter, diameter, 270, 90);
			path.AddArc(x + width - diameter, y + height - diameter, diameter, diameter, 0, 90);
			path.AddArc(x, y + height - diameter, diameter, diameter, 90, 90);
			path.CloseFigure();
			return path;
		}
	}
}
