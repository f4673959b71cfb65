using Devart.Windows.Forms.XtraGrid;

namespace Devart.Shell.Controls
{
	/// <summary>
	/// The grid of the shell's result panes.
	/// </summary>
	public class CustomGridControl : DGridControl
	{
	}
}
