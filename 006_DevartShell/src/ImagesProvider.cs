using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Devart.Shell
{
	/// <summary>
	/// An image list of one size holding the shell's images by id as they are asked for: an id's image is added
	/// once (scaled to the size) and keeps its index.
	/// </summary>
	public class ImagesProvider : IDisposable
	{
		private readonly Dictionary<int, int> indexes = new Dictionary<int, int>();

		public ImagesProvider(Size imageSize)
		{
			ImageList = new ImageList { ImageSize = imageSize, ColorDepth = ColorDepth.Depth32Bit };
		}

		public ImageList ImageList { get; }

		/// <summary>
		/// The index in ImageList of the shell's image of that id.
		/// </summary>
		public int GetImageIndex(int imageId)
		{
			if (!indexes.TryGetValue(imageId, out int index))
			{
				Image image = ServiceManager.Images?.GetImage(imageId) ?? new Bitmap(ImageList.ImageSize.Width, ImageList.ImageSize.Height);
				index = ImageList.Images.Count;
				ImageList.Images.Add(image);
				indexes[imageId] = index;
			}
			return index;
		}

		/// <summary>
		/// The shell's image of that id at this list's size.
		/// </summary>
		public Image GetImage(int imageId)
		{
			return ImageList.Images[GetImageIndex(imageId)];
		}

		public void Dispose()
		{
			ImageList.Dispose();
		}
	}
}
