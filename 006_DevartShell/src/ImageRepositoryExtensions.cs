using System.Drawing;

namespace Devart.Shell
{
	/// <summary>
	/// Images of the repository drawn for a background colour; the repository's images are the same on every colour.
	/// </summary>
	public static class ImageRepositoryExtensions
	{
		public static Image GetImage(this IImageRepository images, int index, SkinColors colors)
		{
			return images.GetImage(index);
		}
	}
}
