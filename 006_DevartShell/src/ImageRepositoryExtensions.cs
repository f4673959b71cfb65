using System.Drawing;

namespace Devart.Shell
{
	/// <summary>
	/// Images of the shell's image repository at a size.
	/// </summary>
	public static class ImageRepositoryExtensions
	{
		/// <summary>
		/// The image by its id for the colours given (the repository keeps one image an id).
		/// </summary>
		public static Image GetImage(this IImageRepository images, int index, SkinColors colors)
		{
			return images.GetImage(index);
		}

		public static Image GetImage(this IImageRepository images, int index, int width, int height)
		{
			Image image = images.GetImage(index);
			return image == null || image.Width == width && image.Height == height ? image : new Bitmap(image, width, height);
		}

		/// <summary>
		/// The image at a place of the repository's image list (an index GetImageIndex gave), or null.
		/// </summary>
		public static Image GetImageAt(this IImageRepository images, int imageIndex)
		{
			System.Windows.Forms.ImageList list = images.ImageList as System.Windows.Forms.ImageList;
			return list != null && imageIndex >= 0 && imageIndex < list.Images.Count ? list.Images[imageIndex] : null;
		}
	}
}
