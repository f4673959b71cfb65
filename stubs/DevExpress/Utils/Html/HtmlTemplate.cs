// Stand-in for DevExpress.Utils.Html.HtmlTemplate (DevExpress WinForms is not served): the HTML and CSS text of a
// template; nothing renders it here.
namespace DevExpress.Utils.Html
{
	public class HtmlTemplate
	{
		public HtmlTemplate ()
		{
		}

		public HtmlTemplate (string template, string styles)
		{
			Set(template, styles);
		}

		public string Template { get; set; } = string.Empty;

		public string Styles { get; set; } = string.Empty;

		public void Set (string template, string styles)
		{
			Template = template ?? string.Empty;
			Styles = styles ?? string.Empty;
		}
	}
}
