/*
 * Modal editor for one repository's name, server and path. The RepositoryInfo setter copies the
 * object's values into the boxes. OK validates them and writes them back into that same object
 * before closing with OK. The server box is disabled for a WorkingFolder repository, whose path
 * doubles as its local folder, and a browse button fills the path from a folder picker.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Devart.SytaTor.VersionControl
{
	/// <summary>
	/// Edits a repository's name, server and path; a working folder's path is its folder, which is also its working
	/// copy. OK needs a path (and a server for the server-based systems).
	/// </summary>
	internal class RepositoryEditorForm : Form, IRepositoryEditorForm
	{
		private readonly TextBox edName = new TextBox { Name = "edName" };

		private readonly TextBox edServer = new TextBox { Name = "edServer" };

		private readonly TextBox edPath = new TextBox { Name = "edPath" };

		private readonly Label lbType = new Label { AutoSize = true };

		private IRepositoryInfo repositoryInfo;

		public RepositoryEditorForm()
		{
			Text = "Source Control Repository Properties";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = MaximizeBox = false;
			ClientSize = new Size(420, 176);
			lbType.Location = new Point(8, 8);
			Controls.Add(lbType);
			AddField("&Name:", edName, 32);
			AddField("&Server:", edServer, 64);
			AddField("&Path:", edPath, 96);
			Button btBrowse = new Button { Name = "btBrowse", Text = "...", Location = new Point(384, 95), Width = 28 };
			btBrowse.Click += OnBrowseClick;
			Controls.Add(btBrowse);
			Button btOk = new Button { Name = "btOk", Text = "OK", Location = new Point(256, 140) };
			Button btCancel = new Button { Name = "btCancel", Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(337, 140) };
			btOk.Click += OnOkClick;
			Controls.Add(btOk);
			Controls.Add(btCancel);
			AcceptButton = btOk;
			CancelButton = btCancel;
		}

		/// <summary>
		/// Must be set before the form is shown. The setter reads value without a null check, and
		/// edits land in the stored object itself, which is why the selector presenter hands in a
		/// clone.
		/// </summary>
		public IRepositoryInfo RepositoryInfo
		{
			get { return repositoryInfo; }
			set
			{
				repositoryInfo = value;
				lbType.Text = VersionControlUtils.GetVersionControlTypeDisplayName(value.VersionControl);
				edName.Text = value.Name;
				edServer.Text = value.Server;
				edServer.Enabled = value.VersionControl != VersionControlType.WorkingFolder;
				edPath.Text = value.RepositoryPath;
			}
		}

		/// <summary>
		/// Places the caption 3 pixels below top so its text lines up with the box, and puts a
		/// 284-wide box at x 96; e.g. top 64 gives a label at y 67.
		/// </summary>
		private void AddField(string caption, TextBox editor, int top)
		{
			Controls.Add(new Label { Text = caption, Location = new Point(8, top + 3), AutoSize = true });
			editor.Location = new Point(96, top);
			editor.Width = 284;
			Controls.Add(editor);
		}

		private void OnBrowseClick(object sender, EventArgs e)
		{
			// The picker opens at the current path text; Cancel leaves the box unchanged.
			using (FolderBrowserDialog dialog = new FolderBrowserDialog { SelectedPath = edPath.Text })
			{
				if (dialog.ShowDialog(this) == DialogResult.OK)
					edPath.Text = dialog.SelectedPath;
			}
		}

		private void OnOkClick(object sender, EventArgs e)
		{
			bool workingFolder = repositoryInfo.VersionControl == VersionControlType.WorkingFolder;
			// A blank or whitespace path always fails, and the server is checked only for kinds
			// other than WorkingFolder. On failure the dialog stays open.
			if (string.IsNullOrWhiteSpace(edPath.Text) || (!workingFolder && string.IsNullOrWhiteSpace(edServer.Text)))
			{
				MessageBox.Show(this, workingFolder ? "Specify the folder." : "Specify the server and the path.", Text);
				return;
			}
			repositoryInfo.Name = edName.Text;
			// A working folder keeps no server, and its local folder mirrors the path.
			repositoryInfo.Server = workingFolder ? null : edServer.Text;
			repositoryInfo.RepositoryPath = edPath.Text;
			if (workingFolder)
				repositoryInfo.LocalFolder = edPath.Text;
			DialogResult = DialogResult.OK;
		}
	}
}
