using System.Drawing;

namespace Devart.Shell
{
	public static class ImageRepositoryExtensions
	{
		/// <summary>
		/// The image of the index drawn at the size given; null when the repository has none.
		/// </summary>
		public static Image GetImage(this IImageRepository images, int index, int width, int height)
		{
			Image image = images?.GetImage(index);
			return image == null ? null : new Bitmap(image, width, height);
		}
	}
}
