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
	}
}
