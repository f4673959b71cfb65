using System.Windows.Forms;

namespace Devart.Shell.Studio
{
	/// <summary>
	/// The studio's main window as its services see it.
	/// </summary>
	public interface IMainForm
	{
		FormWindowState WindowState { get; }
	}
}
