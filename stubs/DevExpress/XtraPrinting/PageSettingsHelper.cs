// Stand-in for DevExpress.XtraPrinting.PageSettingsHelper (DevExpress WinForms is not served): the page settings a new
// document starts from, those of the default printer.
using System.Drawing.Printing;

namespace DevExpress.XtraPrinting
{
	public static class PageSettingsHelper
	{
		public static PageSettings DefaultPageSettings
		{
			get { return new PageSettings(); }
		}
	}
}
