// Stand-in for DevExpress.Utils.Html.HtmlTemplateCollection (DevExpress WinForms is not served): the templates of a
// control, by index.
using System.Collections.ObjectModel;

namespace DevExpress.Utils.Html
{
	public class HtmlTemplateCollection : Collection<HtmlTemplate>
	{
	}
}
