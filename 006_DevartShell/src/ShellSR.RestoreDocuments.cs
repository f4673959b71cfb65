namespace Devart.Shell
{
	/// <summary>
	/// The names of the Restore Documents page and its user settings.
	/// </summary>
	public static partial class ShellSR
	{
		public static string OptionsForm_RestoreDocuments
		{
			get { return "Restore Documents"; }
		}

		public static string UserSettings_RestoreDocumentsDescription
		{
			get { return "The file types whose documents are restored and how often the restore information is saved"; }
		}
	}
}
