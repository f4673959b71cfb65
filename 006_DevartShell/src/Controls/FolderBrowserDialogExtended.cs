using System.Windows.Forms;

namespace Devart.Shell.Controls
{
	/// <summary>
	/// Asks for a folder: the dialog opens at DirectoryPath (where it exists) and, when the user picks one, DirectoryPath
	/// is the folder picked; otherwise it stays as it was.
	/// </summary>
	public class FolderBrowserDialogExtended
	{
		public string DirectoryPath { get; set; }

		public string Description { get; set; }

		public DialogResult ShowDialog(IWin32Window owner)
		{
			using (FolderBrowserDialog dialog = new FolderBrowserDialog { ShowNewFolderButton = true, Description = Description ?? string.Empty })
			{
				if (!string.IsNullOrEmpty(DirectoryPath) && System.IO.Directory.Exists(DirectoryPath))
					dialog.SelectedPath = DirectoryPath;
				if (dialog.ShowDialog(owner) != DialogResult.OK)
					return DialogResult.Cancel;
				DirectoryPath = dialog.SelectedPath;
				return DialogResult.OK;
			}
		}
	}
}
