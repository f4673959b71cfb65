// Stand-in for DevExpress.XtraBars.Navigation.AccordionControlHtmlTemplates (DevExpress WinForms is not served): the
// HTML templates of an accordion's groups, items and item contents.
using DevExpress.Utils.Html;

namespace DevExpress.XtraBars.Navigation
{
	public class AccordionControlHtmlTemplates
	{
		public HtmlTemplate Group { get; } = new HtmlTemplate();

		public HtmlTemplate Item { get; } = new HtmlTemplate();

		public HtmlTemplate ItemContent { get; } = new HtmlTemplate();
	}
}
