using System;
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

		/// <summary>
		/// Shows the error's message.
		/// </summary>
		public static void ShowError (this IMessageService messages, IWin32Window owner, Exception exception)
		{
			messages.ShowError(owner, exception.Message);
		}

		public static void ShowInformation (this IMessageService messages, IWin32Window owner, string text)
		{
			messages.ShowMessage(owner, text, MessageIcon.Information);
		}

		/// <summary>
		/// Shows the text with the icon and an OK button.
		/// </summary>
		public static void ShowMessage (this IMessageService messages, IWin32Window owner, string text, MessageIcon icon)
		{
			bool checkBoxValue = false;
			messages.ShowMessage(owner, text, null, null, new[] { "OK" }, 0, 0, icon, null, ref checkBoxValue);
		}
	}
}
