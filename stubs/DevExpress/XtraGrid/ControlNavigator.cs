// Stand-in for the DevExpress grid's embedded record navigator (DevExpress WinForms is not served): the stand-in grid
// shows no navigator; which buttons it would show is kept.
using System.Windows.Forms;

namespace DevExpress.XtraGrid
{
	public class ControlNavigator
	{
		public Padding Margin { get; set; }

		public NavigatorButtons Buttons { get; } = new NavigatorButtons();
	}

	public class NavigatorButtons
	{
		public NavigatorButton Append { get; } = new NavigatorButton();
		public NavigatorButton CancelEdit { get; } = new NavigatorButton();
		public NavigatorButton Edit { get; } = new NavigatorButton();
		public NavigatorButton EndEdit { get; } = new NavigatorButton();
		public NavigatorButton NextPage { get; } = new NavigatorButton();
		public NavigatorButton PrevPage { get; } = new NavigatorButton();
		public NavigatorButton Remove { get; } = new NavigatorButton();
	}

	public class NavigatorButton
	{
		public bool Visible { get; set; } = true;
	}
}
