// Stand-in for DevExpress.XtraGrid.Localization.GridStringId (DevExpress WinForms is not served): the ids of the grid's
// own texts, which tag the items of its column menu.
namespace DevExpress.XtraGrid.Localization
{
	public enum GridStringId
	{
		MenuColumnSortAscending,
		MenuColumnSortDescending,
		MenuColumnClearSorting,
		MenuColumnGroup,
		MenuColumnUnGroup,
		MenuColumnColumnCustomization,
		MenuColumnBestFit,
		MenuColumnBestFitAllColumns,
		MenuColumnFilterEditor,
	}
}
