// Stand-in for DevExpress.XtraGrid.Views.Grid.GridOptionsMenu and DrawFocusRectStyle (DevExpress WinForms is not
// served): which menus a grid view offers and how it marks the focus.
namespace DevExpress.XtraGrid.Views.Grid
{
	public class GridOptionsMenu
	{
		public bool EnableColumnMenu { get; set; } = true;

		public bool EnableFooterMenu { get; set; } = true;

		public bool EnableGroupPanelMenu { get; set; } = true;

		public bool ShowAutoFilterRowItem { get; set; } = true;
	}

	public enum DrawFocusRectStyle
	{
		None,
		CellFocus,
		RowFocus,
		RowFullFocus
	}
}
