using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Devart.Shell.Common
{
	/// <summary>
	/// An image list of its own size (wider than the shell's, e.g. 24x16) filled with shell images on demand: each image
	/// is added once, centred, the first time its index is asked for.
	/// </summary>
	public class ImageListHelper : IDisposable
	{
		private readonly Dictionary<int, int> indexes = new Dictionary<int, int>();

		public ImageListHelper(Size imageSize)
		{
			ImageList = new ImageList { ImageSize = imageSize, ColorDepth = ColorDepth.Depth32Bit };
		}

		public ImageList ImageList { get; }

		/// <summary>
		/// The index in this list of the shell image with the given id.
		/// </summary>
		public int GetImageIndex(int imageId)
		{
			if (indexes.TryGetValue(imageId, out int index))
				return index;
			Size size = ImageList.ImageSize;
			Bitmap bitmap = new Bitmap(size.Width, size.Height);
			Image image = ServiceManager.Images?.GetImage(imageId);
			if (image != null)
			{
				using (Graphics graphics = Graphics.FromImage(bitmap))
					graphics.DrawImage(image, (size.Width - image.Width) / 2, (size.Height - image.Height) / 2, image.Width, image.Height);
			}
			ImageList.Images.Add(bitmap);
			index = ImageList.Images.Count - 1;
			indexes[imageId] = index;
			return index;
		}

		public void Dispose()
		{
			ImageList.Dispose();
		}
	}
}
