using System.Windows.Forms;

namespace Devart.Shell
{
	/// <summary>
	/// A dialog a service resolves and shows modally.
	/// </summary>
	public interface IDialog
	{
		DialogResult ShowDialog();

		DialogResult ShowDialog(IWin32Window owner);
	}
}
