using System.IO;
using System.Windows.Forms;

namespace Devart.SytaTor.UI.CommandLineSettingsEditor
{
	/// <summary>
	/// The file and folder pickers of the command-line editor's attributes: true and the path when the user picked one.
	/// </summary>
	public static class CmdSettingsEditorUtils
	{
		public static bool GetOpenFileDialogValue(out object newValue, string currentValue, string filter)
		{
			newValue = null;
			using (OpenFileDialog dialog = new OpenFileDialog { Filter = filter, CheckFileExists = false, FileName = Path.GetFileName(currentValue ?? string.Empty) })
			{
				if (dialog.ShowDialog() != DialogResult.OK)
					return false;
				newValue = dialog.FileName;
				return true;
			}
		}

		public static bool GetFolderBrowserDialogValue(out object newValue, string currentValue)
		{
			newValue = null;
			using (FolderBrowserDialog dialog = new FolderBrowserDialog { SelectedPath = currentValue ?? string.Empty })
			{
				if (dialog.ShowDialog() != DialogResult.OK)
					return false;
				newValue = dialog.SelectedPath;
				return true;
			}
		}
	}
}
