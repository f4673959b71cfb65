using System.Drawing;

namespace Devart.Shell
{
	/// <summary>
	/// The shell's images, by index.
	/// </summary>
	public interface IImageRepository
	{
		Image GetImage(int index);

		/// <summary>
		/// The index in ImageList of the image with the shell's image id.
		/// </summary>
		int GetImageIndex(int imageId);

		Size ImageSize { get; }

		System.Windows.Forms.ImageList ImageList { get; }
	}
}
