/*
 * Builds a modal message window and returns the index of the button the user chose. The text, the
 * optional icon, the details box and the check box go into a two-column table, and the buttons sit
 * in a right-aligned row below them. ShowError is ShowMessage with one OK button. After the window
 * closes, the check box's state is copied back into the caller's ref argument.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Devart.Shell
{
	/// <summary>
	/// The studio's messages: a plain message box over the owner (the main window when none is given) with the icon, the
	/// text, the details, the check box and the buttons asked for.
	/// </summary>
	public class MessageService : IMessageService
	{
		public string DefaultCaption
		{
			// This is null when no shell is set, and a window with a null caption then gets no
			// title.
			get { return ServiceManager.Shell?.ProductInfo.GetString("ProductName"); }
		}

		public void ShowError (IWin32Window owner, string text)
		{
			bool checkBoxValue = false;
			// The one OK button, at index 0, is both the default and the cancel button; the null
			// caption falls back to DefaultCaption.
			ShowMessage(owner, text, null, null, new[] { "OK" }, 0, 0, MessageIcon.Error, null, ref checkBoxValue);
		}

		public int ShowMessage (IWin32Window owner, string text, string caption, string details, string[] buttons, int defaultButton, int cancelButton, MessageIcon icon, string checkBoxText, ref bool checkBoxValue)
		{
			// Closing the window without a button, for example from the title bar, returns the
			// cancel index.
			int chosen = cancelButton;
			using (Form form = new Form())
			{
				form.Text = caption ?? DefaultCaption;
				form.FormBorderStyle = FormBorderStyle.FixedDialog;
				form.MinimizeBox = form.MaximizeBox = false;
				form.ShowInTaskbar = false;
				form.StartPosition = FormStartPosition.CenterScreen;
				form.AutoSize = true;
				form.AutoSizeMode = AutoSizeMode.GrowAndShrink;
				form.Padding = new Padding(12);

				TableLayoutPanel layout = new TableLayoutPanel { AutoSize = true, ColumnCount = 2, Dock = DockStyle.Fill };
				// MessageIcon.None gives no picture, and the text stays in the second column.
				Icon image = GetIcon(icon);
				if (image != null)
					layout.Controls.Add(new PictureBox { Image = image.ToBitmap(), Size = image.Size, Margin = new Padding(0, 0, 12, 0) }, 0, 0);
				// A maximum width of 480 with a height of 0 makes long text wrap and grow
				// downward.
				layout.Controls.Add(new Label { Text = text, AutoSize = true, MaximumSize = new Size(480, 0), Margin = new Padding(0, 0, 0, 12) }, 1, 0);
				if (!string.IsNullOrEmpty(details))
					layout.Controls.Add(new TextBox { Text = details, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, Size = new Size(480, 96), Margin = new Padding(0, 0, 0, 12) }, 1, 1);
				CheckBox checkBox = null;
				if (!string.IsNullOrEmpty(checkBoxText))
				{
					checkBox = new CheckBox { Text = checkBoxText, Checked = checkBoxValue, AutoSize = true };
					layout.Controls.Add(checkBox, 1, 2);
				}
				FlowLayoutPanel buttonPanel = new FlowLayoutPanel { AutoSize = true, WrapContents = false, FlowDirection = FlowDirection.RightToLeft, Anchor = AnchorStyles.Right };
				// Buttons are added last to first into a right-to-left row, so they read in array
				// order: {"Yes","No"} puts Yes on the left and No at the right edge.
				for (int i = buttons.Length - 1; i >= 0; i--)
				{
					// Each handler needs its own copy because it runs after the loop has ended,
					// when i is -1.
					int index = i;
					Button button = new Button { Text = buttons[i], AutoSize = true, MinimumSize = new Size(80, 0) };
					button.Click += delegate
					{
						chosen = index;
						form.Close();
					};
					buttonPanel.Controls.Add(button);
					// An index outside the array leaves the window without a default or cancel
					// button.
					if (i == defaultButton)
						form.AcceptButton = button;
					if (i == cancelButton)
						form.CancelButton = button;
				}
				layout.Controls.Add(buttonPanel, 1, 3);
				form.Controls.Add(layout);
				// Focus goes to the default button once the window is shown, so Enter and Space
				// act on it.
				if (form.AcceptButton is Button accept)
					form.Shown += delegate { accept.Focus(); };

				// With no owner given, the main window owns the dialog.
				form.ShowDialog(owner ?? ServiceManager.MainWindow);
				// Without a check box, the ref value stays as the caller passed it.
				if (checkBox != null)
					checkBoxValue = checkBox.Checked;
			}
			return chosen;
		}

		private static Icon GetIcon (MessageIcon icon)
		{
			switch (icon)
			{
				case MessageIcon.Information:
					return SystemIcons.Information;
				case MessageIcon.Question:
					return SystemIcons.Question;
				case MessageIcon.Warning:
					return SystemIcons.Warning;
				case MessageIcon.Error:
					return SystemIcons.Error;
				default:
					return null;
			}
		}
	}
}
