// Stand-ins for more option sets of DevExpress.XtraTreeList (DevExpress WinForms is not served): the menu, selection
// and column options and the find panel's mode, kept for the callers.
namespace DevExpress.XtraTreeList
{
	public class TreeListOptionsMenu
	{
		public bool ShowAutoFilterRowItem { get; set; } = true;
	}

	public class TreeListOptionsSelection
	{
		public bool EnableAppearanceFocusedCell { get; set; } = true;
	}

	public enum FindMode
	{
		Default,
		Always,
		FindClick
	}

	public enum DrawFocusRectStyle
	{
		None,
		CellFocus,
		RowFocus,
		RowFullFocus
	}
}
