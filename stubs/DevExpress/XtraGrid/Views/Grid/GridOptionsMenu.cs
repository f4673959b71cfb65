// Stand-in for DevExpress.XtraGrid.Views.Grid.GridOptionsMenu and DrawFocusRectStyle (DevExpress WinForms is not
// served): which menus a grid view offers and how it marks the focus; GroupFooterShowMode, kept.
namespace DevExpress.XtraGrid.Views.Grid
{
	public class GridOptionsMenu
	{
		public bool EnableColumnMenu { get; set; } = true;

		public bool EnableFooterMenu { get; set; } = true;

		public bool EnableGroupPanelMenu { get; set; } = true;

		public bool ShowAutoFilterRowItem { get; set; } = true;

		public bool ShowDateTimeGroupIntervalItems { get; set; } = true;

		public bool ShowGroupSortSummaryItems { get; set; } = true;
	}

	public enum GroupFooterShowMode
	{
		Hidden,
		VisibleIfExpanded,
		VisibleAlways
	}

	public enum DrawFocusRectStyle
	{
		None,
		CellFocus,
		RowFocus,
		RowFullFocus
	}
}
