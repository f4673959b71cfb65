// Stand-in for DevExpress.XtraGrid.Views.Grid.GridOptionsNavigation (DevExpress WinForms is not served).
namespace DevExpress.XtraGrid.Views.Grid
{
	public class GridOptionsNavigation
	{
		public bool UseTabKey { get; set; } = true;

		public bool AutoFocusNewRow { get; set; }
	}
}
