/*
 * Scales sizes laid out at 96 dpi to the screen's horizontal dpi, which is read once from a
 * desktop graphics context and cached for every later call.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Devart.Shell.Common.Utils
{
	/// <summary>
	/// Sizes designed at 96 dpi scaled to the screen's.
	/// </summary>
	public static class ScaleHelper
	{
		private static float? dpiX;

		private static float DpiX
		{
			get
			{
				if (dpiX == null)
				{
					using (Graphics graphics = Graphics.FromHwnd(System.IntPtr.Zero))
						dpiX = graphics.DpiX;
				}
				return dpiX.Value;
			}
		}

		public static int ScaleHorizontal (int value)
		{
			// Rounds to the nearest pixel: at 144 dpi, 100 becomes 100 * 144 / 96 = 150.
			return (int)System.Math.Round(value * DpiX / 96f);
		}
	}
}
