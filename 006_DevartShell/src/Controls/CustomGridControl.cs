using Devart.Windows.Forms.XtraGrid;

namespace Devart.Shell.Controls
{
	/// <summary>
	/// The shell's grid control: the grid, with its paging offset, popup menu and editing options.
	/// </summary>
	public class CustomGridControl : DGridControl
	{
		public int CurrentPageOffset { get; set; }

		public bool EditImmediatelly { get; set; }

		public object PopupMenu { get; set; }

		public bool UseDisabledStatePainter { get; set; } = true;

		/// <summary>
		/// The record navigator under the grid (not shown).
		/// </summary>
		public System.Windows.Forms.Control EmbeddedNavigator { get; } = new System.Windows.Forms.Control { Visible = false };
	}
}
