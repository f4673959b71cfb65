using DevExpress.XtraBars;

namespace Devart.Shell.Controls
{
	/// <summary>
	/// What a custom grid view's menus need from its form: the bar manager they are made in.
	/// </summary>
	public class GridViewHelper
	{
		public BarManager BarManager { get; set; }
	}
}
