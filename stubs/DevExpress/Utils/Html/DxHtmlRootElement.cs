// Stand-in for DevExpress.Utils.Html.DxHtmlRootElement (DevExpress WinForms is not served): the root of a rendered
// HTML template. A root that makes missing elements (an item of ItemsView, whose HTML is drawn plainly) makes an element
// asked for by an id it does not hold.
namespace DevExpress.Utils.Html
{
	public class DxHtmlRootElement : DxHtmlElement
	{
		public DxHtmlRootElement ()
			: base("#root")
		{
		}

		internal bool MakesMissingElements { get; set; }

		/// <summary>Called when an element under the root changes how it is drawn (its control draws it again).</summary>
		internal System.Action Changed;
	}
}
