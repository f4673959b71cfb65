// Stand-in for DevExpress.Utils.Html.DxHtmlRootElement (DevExpress WinForms is not served): the root of a rendered
// HTML template.
namespace DevExpress.Utils.Html
{
	public class DxHtmlRootElement : DxHtmlElement
	{
		public DxHtmlRootElement ()
			: base("#root")
		{
		}
	}
}
