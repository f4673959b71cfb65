// Stand-in for DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum (DevExpress WinForms is not served): when cells show
// their editors' buttons.
namespace DevExpress.XtraGrid.Views.Base
{
	public enum ShowButtonModeEnum
	{
		Default,
		ShowAlways,
		ShowForFocusedRow,
		ShowForFocusedCell,
		ShowOnlyInEditor
	}
}
