using System.Windows.Forms;

namespace Devart.Shell
{
	/// <summary>
	/// A tool window; HostedControl is the control its info created, null until the window is first shown.
	/// </summary>
	public interface IToolWindow : IWindow
	{
		Control HostedControl { get; }

		/// <summary>
		/// The window was closed by the user or by Close.
		/// </summary>
		event System.EventHandler Closed;

		/// <summary>
		/// The window's title, which its control may change.
		/// </summary>
		new string Caption { get; set; }
	}
}
