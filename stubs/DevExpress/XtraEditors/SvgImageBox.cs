// Stand-in for DevExpress.XtraEditors.SvgImageBox (DevExpress WinForms is not served): a picture box that shows its SVG
// image rendered at the box's size.
using System.Windows.Forms;
using DevExpress.Utils.Svg;

namespace DevExpress.XtraEditors
{
	public class SvgImageBox : PictureBox
	{
		private SvgImage svgImage;

		public SvgImage SvgImage
		{
			get { return svgImage; }
			set
			{
				svgImage = value;
				Image = value?.Render(Size, null, DevExpress.Utils.DefaultBoolean.Default, DevExpress.Utils.DefaultBoolean.Default);
			}
		}
	}
}
