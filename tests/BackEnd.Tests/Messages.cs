/*
 * A message service for tests that records every text passed to ShowMessage or ShowError in Shown
 * and answers each prompt with button index 0, leaving the check box value unchanged, so code that
 * asks the user goes on without a dialog.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Devart.Shell;

namespace BackEnd.Tests
{
	/// <summary>
	/// Answers the first button and keeps the texts shown.
	/// </summary>
	internal sealed class Messages : IMessageService
	{
		public readonly List<string> Shown = new List<string>();

		public int ShowMessage(IWin32Window owner, string text, string caption, string details, string[] buttons, int defaultButton, int cancelButton, MessageIcon icon, string checkBoxText, ref bool checkBoxValue)
		{
			Shown.Add(text);
			return 0;
		}

		public void ShowError(IWin32Window owner, string text)
		{
			Shown.Add(text);
		}

		public string DefaultCaption
		{
			get { return "Test"; }
		}
	}
}
