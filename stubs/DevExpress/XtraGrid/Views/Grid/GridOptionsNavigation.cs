// Stand-in for DevExpress.XtraGrid.Views.Grid.GridOptionsNavigation (DevExpress WinForms is not served).
namespace DevExpress.XtraGrid.Views.Grid
{
	public class GridOptionsNavigation
	{
		public bool UseTabKey { get; set; } = true;

		/// <summary>The advanced banded view's navigation among the lines of its bands.</summary>
		public bool UseAdvHorzNavigation { get; set; } = true;

		public bool UseAdvVertNavigation { get; set; } = true;
		public bool AutoFocusNewRow { get; set; }

		/// <summary>Whether arrow keys move the focus to the next row at a row's edge (kept).</summary>
		public bool AutoMoveRowFocus { get; set; } = true;
	}
}
