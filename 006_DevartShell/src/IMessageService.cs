using System.Windows.Forms;

namespace Devart.Shell
{
	public interface IMessageService
	{
		void ShowError(IWin32Window owner, string text);
	}
}
