// Stand-in for DevExpress.Utils.Html.DxHtmlElementBase (DevExpress WinForms is not served).
namespace DevExpress.Utils.Html
{
	public class DxHtmlElementBase : DxHtmlNode
	{
		public DxHtmlElementBase (string nodeName)
			: base(nodeName)
		{
		}
	}
}
