using DevExpress.XtraGrid.Views.Grid;

namespace Devart.Shell.Controls
{
	/// <summary>
	/// A grid view whose rows carry a check box (the view model's Checked column); the result lists set it up.
	/// </summary>
	public class CheckColumnGridView : GridView
	{
	}
}
