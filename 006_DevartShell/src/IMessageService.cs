using System.Windows.Forms;

namespace Devart.Shell
{
	/// <summary>
	/// Shows messages to the user.
	/// </summary>
	public interface IMessageService
	{
		/// <summary>
		/// Shows a message with the given buttons and a check box (checkBoxText; its state comes back in checkBoxValue);
		/// returns the index of the button chosen, cancelButton when the message is closed.
		/// </summary>
		int ShowMessage(IWin32Window owner, string text, string caption, string details, string[] buttons, int defaultButton, int cancelButton, MessageIcon icon, string checkBoxText, ref bool checkBoxValue);

		void ShowError(IWin32Window owner, string text);

		/// <summary>
		/// The caption messages carry when their caller names none.
		/// </summary>
		string DefaultCaption { get; }
	}
}
