// Stand-in for DevExpress.Utils.ImageCollection (DevExpress WinForms is not served): images by index and key, over a
// Windows Forms image list.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
	public class ImageCollection : IDisposable
	{
		private readonly ImageList list = new ImageList { ColorDepth = ColorDepth.Depth32Bit };

		public Size ImageSize
		{
			get { return list.ImageSize; }
			set { list.ImageSize = value; }
		}

		public ImageList.ImageCollection Images => list.Images;

		public void AddImage(Image image, string key)
		{
			list.Images.Add(key, image ?? new Bitmap(ImageSize.Width, ImageSize.Height));
		}

		public void AddImage(Image image)
		{
			AddImage(image, null);
		}

		public void Dispose()
		{
			list.Dispose();
		}
	}
}
