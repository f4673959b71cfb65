using System;
using System.Drawing;

namespace Devart.Windows.Forms.Drawing
{
	/// <summary>
	/// Images drawn from XAML. No XAML renderer runs here (missing art): the image is a blank placeholder of the asked size.
	/// </summary>
	public static class XamlImage
	{
		public static Image Load (string xaml, double dpiX, double dpiY)
		{
			return Load(xaml, 48, 48, dpiX, dpiY);
		}

		public static Image Load (string xaml, int width, int height, double dpiX, double dpiY)
		{
			return new Bitmap(Math.Max(1, (int)Math.Round(width * dpiX)), Math.Max(1, (int)Math.Round(height * dpiY)));
		}

		/// <summary>
		/// The image of the size given, scaled to the screen's DPI when asked.
		/// </summary>
		public static Image Load (string xaml, int width, int height, bool scale)
		{
			if (!scale)
				return Load(xaml, width, height, 1, 1);
			using (Graphics graphics = Graphics.FromHwnd(IntPtr.Zero))
				return Load(xaml, width, height, graphics.DpiX / 96, graphics.DpiY / 96);
		}

		/// <summary>
		/// The image of the size given, scaled to the screen's DPI.
		/// </summary>
		public static Image Load (string xaml, int width, int height)
		{
			return Load(xaml, width, height, true);
		}
	}
}
