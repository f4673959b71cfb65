/*
 * Dialog that names a new folder and, on OK, creates it on disk under the repository path and the
 * given parent folder. The name box starts with folderName. Only Cancel carries a preset dialog
 * result, so the dialog closes with OK only after OnOkClick has created the folder.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Devart.SytaTor.VersionControl
{
	/// <summary>
	/// Asks for a new repository folder under a parent folder; OK makes it. Only the working folder's folders (folders
	/// of the file system) can be made here.
	/// </summary>
	internal class CreateFolderForm : Form
	{
		private readonly IRepositoryInfo repositoryInfo;

		private readonly string parentFolder;

		private readonly TextBox edName;

		public CreateFolderForm(IRepositoryInfo repositoryInfo, string parentFolder, string folderName, string comment)
		{
			this.repositoryInfo = repositoryInfo;
			this.parentFolder = parentFolder;
			Text = "Create Folder";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(360, 120);
			Controls.Add(new Label { Text = comment, Location = new Point(8, 8), AutoSize = true });
			edName = new TextBox { Text = folderName, Location = new Point(8, 32), Width = 344 };
			Controls.Add(edName);
			Button btOk = new Button { Text = "OK", Location = new Point(196, 84) };
			Button btCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(277, 84) };
			btOk.Click += OnOkClick;
			Controls.Add(btOk);
			Controls.Add(btCancel);
			AcceptButton = btOk;
			CancelButton = btCancel;
		}

		private void OnOkClick(object sender, EventArgs e)
		{
			// For any kind other than WorkingFolder, a message is shown and DialogResult stays
			// unset, so the dialog remains open.
			if (repositoryInfo.VersionControl != VersionControlType.WorkingFolder)
			{
				MessageBox.Show(this, VersionControlUtils.GetVersionControlTypeDisplayName(repositoryInfo.VersionControl) + " is not available.", Text);
				return;
			}
			// A null repository path or parent counts as empty. For example, "D:\repo", "a\b" and
			// "db" give D:\repo\a\b\db, and any missing intermediate folders are created too.
			Directory.CreateDirectory(Path.Combine(repositoryInfo.RepositoryPath ?? string.Empty, parentFolder ?? string.Empty, edName.Text));
			DialogResult = DialogResult.OK;
		}
	}
}
