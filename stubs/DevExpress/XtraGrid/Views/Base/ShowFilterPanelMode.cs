// Stand-in for DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode (DevExpress WinForms is not served).
namespace DevExpress.XtraGrid.Views.Base
{
	public enum ShowFilterPanelMode
	{
		Default,
		ShowAlways,
		Never,
		ShowOnlyInFilterEditor
	}
}
