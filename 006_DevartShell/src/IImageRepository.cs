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
		/// The images as an image list, for controls that show images by index.
		/// </summary>
		object ImageList { get; }

		int GetImageIndex(int index);

		int GetImageIndex(int index, SkinColors colors);

		Size ImageSize { get; }
	}
}
