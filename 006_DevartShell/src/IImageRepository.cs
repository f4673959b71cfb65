using System.Drawing;

namespace Devart.Shell
{
	/// <summary>
	/// The shell's images, by index.
	/// </summary>
	public interface IImageRepository
	{
		Image GetImage(int index);
	}
}
