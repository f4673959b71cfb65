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

		/// <summary>
		/// The filter given in parts (a text, or description and pattern pairs), joined as the dialog takes them.
		/// </summary>
		public static bool GetOpenFileDialogValue(out object newValue, string currentValue, object[] filter)
		{
			return GetOpenFileDialogValue(out newValue, currentValue, string.Join("|", filter));
		}

		public static bool GetSaveFileDialogValue(out object newValue, string currentValue, string filter)
		{
			newValue = null;
			using (SaveFileDialog dialog = new SaveFileDialog { Filter = filter, OverwritePrompt = false, FileName = Path.GetFileName(currentValue ?? string.Empty) })
			{
				if (dialog.ShowDialog() != DialogResult.OK)
					return false;
				newValue = dialog.FileName;
				return true;
			}
		}

		public static bool GetSaveFileDialogValue(out object newValue, string currentValue, object[] filter)
		{
			return GetSaveFileDialogValue(out newValue, currentValue, string.Join("|", filter));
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
