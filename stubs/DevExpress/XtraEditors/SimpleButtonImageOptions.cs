// Stand-in for DevExpress.XtraEditors.SimpleButtonImageOptions (DevExpress WinForms is not served): where a
// button's image comes from.
using System.Drawing;

namespace DevExpress.XtraEditors
{
	public class SimpleButtonImageOptions
	{
		public object ImageList { get; set; }

		public int ImageIndex { get; set; } = -1;

		public Image Image { get; set; }

		public DevExpress.Utils.Svg.SvgImage SvgImage { get; set; }

		public Size SvgImageSize { get; set; }

		public ImageAlignToText ImageToTextAlignment { get; set; }

		public ImageLocation Location { get; set; }
	}
}
