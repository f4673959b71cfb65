using System.Windows.Forms;

namespace Devart.Shell.Controls
{
	/// <summary>
	/// A view: the control a page or window shows its view model's data in.
	/// </summary>
	public class ViewBase : UserControl
	{
	}
}
