// Stand-in for DevExpress.Utils.ImageOptions (DevExpress WinForms is not served): the image an item shows,
// as a bitmap or an SVG of a given size.
using System.Drawing;
using DevExpress.Utils.Svg;

namespace DevExpress.Utils
{
	public class ImageOptions
	{
		public Image Image { get; set; }
		public SvgImage SvgImage { get; set; }
		public Size SvgImageSize { get; set; }
		public int ImageIndex { get; set; } = -1;
	}
}
