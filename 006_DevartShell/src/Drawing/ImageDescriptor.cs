using System;
using System.Drawing;
using DevExpress.Utils.Svg;
using Devart.Windows.Forms.Drawing;

namespace Devart.Shell.Drawing
{
	/// <summary>
	/// An image of the shell's image library by its numeric id. The library's images are not part of the program: the
	/// image is a blank placeholder of its size.
	/// </summary>
	public class ImageDescriptor : ImageResource
	{
		public ImageDescriptor(int imageId)
			: this(imageId, Size_16x16)
		{
		}

		public ImageDescriptor(int imageId, Size size)
			: base(size)
		{
			ImageId = imageId;
		}

		/// <summary>
		/// An image drawn for the given skin background; the placeholder is blank whatever the background.
		/// </summary>
		public ImageDescriptor(int imageId, Size size, SkinColors background)
			: this(imageId, size)
		{
		}

		public int ImageId { get; }

		public override Image GetBitmap(Func<int, int> scaleX = null, Func<int, int> scaleY = null)
		{
			return new Bitmap(scaleX != null ? scaleX(Size.Width) : Size.Width, scaleY != null ? scaleY(Size.Height) : Size.Height);
		}

		public override SvgImage GetSvg()
		{
			return null;
		}
	}
}
