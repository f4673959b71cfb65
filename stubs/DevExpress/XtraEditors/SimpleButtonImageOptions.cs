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

		public ImageLocation Location { get; set; }
	}
}
