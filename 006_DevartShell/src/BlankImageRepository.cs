using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Devart.Shell
{
	/// <summary>
	/// The images of a shell without the image library (it is not part of the program): each image is a blank placeholder
	/// of the image size; an image asked for by index gets a place in the image list when first asked for.
	/// </summary>
	public sealed class BlankImageRepository : IImageRepository
	{
		private readonly ImageList imageList = new ImageList();
		private readonly Dictionary<int, int> indexes = new Dictionary<int, int>();

		public Image GetImage(int index)
		{
			return new Bitmap(ImageSize.Width, ImageSize.Height);
		}

		public object ImageList
		{
			get { return imageList; }
		}

		public int GetImageIndex(int index)
		{
			if (!indexes.TryGetValue(index, out int place))
			{
				place = imageList.Images.Count;
				imageList.Images.Add(GetImage(index));
				indexes[index] = place;
			}
			return place;
		}

		public int GetImageIndex(int index, SkinColors colors)
		{
			return GetImageIndex(index);
		}

		public Size ImageSize
		{
			get { return new Size(16, 16); }
		}
	}
}
