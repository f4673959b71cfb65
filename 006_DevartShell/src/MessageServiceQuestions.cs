using System.Windows.Forms;

namespace Devart.Shell
{
	/// <summary>
	/// IMessageService.ShowMessage without details and check box.
	/// </summary>
	public static class MessageServiceQuestions
	{
		/// <summary>
		/// Returns the index of the button chosen, cancelButton when the message is closed.
		/// </summary>
		public static int ShowMessage (this IMessageService service, IWin32Window owner, string text, string caption, string[] buttons, int defaultButton, int cancelButton, MessageIcon icon)
		{
			bool checkBoxValue = false;
			return service.ShowMessage(owner, text, caption, null, buttons, defaultButton, cancelButton, icon, null, ref checkBoxValue);
		}

		/// <summary>
		/// A Yes/No question; true for Yes.
		/// </summary>
		public static bool AskQuestion (this IMessageService service, IWin32Window owner, string text)
		{
			return service.ShowMessage(owner, text, null, new[] { "Yes", "No" }, 0, 1, MessageIcon.Question) == 0;
		}

		/// <summary>
		/// A Yes/No question made from a format and its arguments; true for Yes.
		/// </summary>
		public static bool AskQuestion (this IMessageService service, IWin32Window owner, string format, params object[] args)
		{
			return service.AskQuestion(owner, string.Format(format, args));
		}
	}
}
