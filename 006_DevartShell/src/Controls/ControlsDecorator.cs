using DevExpress.XtraGrid.Views.Grid;

namespace Devart.Shell.Controls
{
	/// <summary>
	/// Gives the shell's controls the look of the shell.
	/// </summary>
	public static class ControlsDecorator
	{
		/// <summary>
		/// The grid shows no row indicator and no group panel and keeps the focused row's colours, as the shell's lists do.
		/// </summary>
		public static void DecorateGridView(GridView gridView)
		{
			gridView.OptionsView.ShowIndicator = false;
			gridView.OptionsView.ShowGroupPanel = false;
			gridView.OptionsSelection.EnableAppearanceFocusedRow = true;
		}
	}
}
