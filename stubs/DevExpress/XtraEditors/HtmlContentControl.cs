// Stand-in for DevExpress.XtraEditors.HtmlContentControl (DevExpress WinForms is not served): a scrollable panel
// that holds its HTML template, images and data context; child controls show as in a panel, the HTML is not drawn.
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Html;

namespace DevExpress.XtraEditors
{
	public class HtmlContentControl : XtraScrollableControl
	{
		public HtmlTemplate HtmlTemplate { get; } = new HtmlTemplate();

		public object HtmlImages { get; set; }

		public object DataContext { get; set; }

		public ToolTipController ToolTipController { get; set; }

		/// <summary>The root of the rendered template: nothing is rendered here, so it has no children.</summary>
		public DxHtmlRootElement Root { get; } = new DxHtmlRootElement();
	}
}
