using System.Drawing;
using System.Windows.Forms;

namespace Devart.Shell
{
	/// <summary>
	/// The images of a shell without the image library (it is not part of the program): each image is a blank placeholder
	/// of the image size, and no image has an index in the image list.
	/// </summary>
	public sealed class BlankImageRepository : IImageRepository
	{
		private readonly ImageList imageList = new ImageList();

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
			return -1;
		}

		public int GetImageIndex(int index, SkinColors colors)
		{
			return -1;
		}

		public Size ImageSize
		{
			get { return new Size(16, 16); }
		}
	}
}
