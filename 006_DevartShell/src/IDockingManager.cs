using System.Windows.Forms;
using Devart.Shell.Drawing;

namespace Devart.Shell
{
	/// <summary>
	/// Docks a control as a tool window of its own at a side of the main window (a studio shell registers one).
	/// </summary>
	public interface IDockingManager
	{
		IToolWindow AddPanel(DockingSide side, string caption, Control control, ImageDescriptor image);
	}
}
