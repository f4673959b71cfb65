// Stand-in for DevExpress.Utils.Html.DxHtmlTextElement (DevExpress WinForms is not served): a text node.
namespace DevExpress.Utils.Html
{
	public class DxHtmlTextElement : DxHtmlNode
	{
		public DxHtmlTextElement (string text)
			: base("#text")
		{
			Text = text;
		}

		public string Text { get; set; }
	}
}
