using System.Windows.Forms;

namespace Devart.Shell
{
	public static class MessageServiceExtensions
	{
		/// <summary>
		/// Shows the text as a warning with an OK button.
		/// </summary>
		public static void ShowWarning (this IMessageService messages, IWin32Window owner, string text)
		{
			bool checkBoxValue = false;
			messages.ShowMessage(owner, text, null, null, new[] { "OK" }, 0, 0, MessageIcon.Warning, null, ref checkBoxValue);
		}
	}
}
