namespace Devart.SytaTor
{
	/// <summary>
	/// Texts of the export dialog (a scripts folder or a snapshot made from a database, a snapshot or a scripts folder).
	/// </summary>
	public static partial class SR
	{
		public static string PathIsTooLong
		{
			get { return "The path is too long."; }
		}

		public static string CreateNonExistDirectoryQuestion
		{
			get { return "The folder {0} does not exist. Do you want to create it?"; }
		}

		public static string SnapshotCreationComplete
		{
			get { return "The snapshot has been created."; }
		}

		public static string ScriptsFolderCreationComplete
		{
			get { return "The scripts folder has been created."; }
		}

		public static string DirectoryOrFileNotDelete
		{
			get { return "{0} can't be deleted."; }
		}

		public static string ClickEllipsisToSelectFile
		{
			get { return "Click the ellipsis button to select a file"; }
		}

		public static string CancelProcessQuestion
		{
			get { return "The process is running. Do you want to cancel it?"; }
		}

		public static string AskFileOverwrite
		{
			get { return "The file {0} already exists. Do you want to replace it?"; }
		}
	}
}
