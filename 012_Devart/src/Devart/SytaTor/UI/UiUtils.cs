using System.Drawing;

namespace Devart.SytaTor.UI
{
	/// <summary>
	/// Pictures the screens share. The program holds no art: each is a blank placeholder.
	/// </summary>
	public static partial class UiUtils
	{
		public static Image LoadingCircle
		{
			get { return new Bitmap(16, 16); }
		}

		/// <summary>
		/// The grayed copy of an image, as a disabled control shows it.
		/// </summary>
		public static Image DisableImage(Image image)
		{
			return image == null ? null : System.Windows.Forms.ToolStripRenderer.CreateDisabledImage(image);
		}
	}
}
