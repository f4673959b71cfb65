// Stand-in for DevExpress.XtraTab.PageAppearance (DevExpress WinForms is not served): the looks of a tab control's
// pages; the stand-in keeps them.
using DevExpress.Utils;

namespace DevExpress.XtraTab
{
	public class PageAppearance
	{
		/// <summary>The looks of a page's client area.</summary>
		public AppearanceObject PageClient { get; } = new AppearanceObject();
	}
}
