namespace Devart.SytaTor
{
	/// <summary>
	/// Texts of the export dialog (a scripts folder or a snapshot made from a database, a snapshot or a scripts folder).
	/// </summary>
	public static partial class CompareSR
	{
		public static string SchemaSnapshotDescribingOperation
		{
			get { return "Reading the source's objects..."; }
		}

		public static string SchemaSnapshotStoringOperation
		{
			get { return "Writing the objects..."; }
		}

		public static string DataSourceExportForm_Snapshot_lbDestinationPath_Text
		{
			get { return "Snapshot file:"; }
		}

		public static string DataSourceExportForm_Script_Text
		{
			get { return "Create Scripts Folder"; }
		}

		public static string DataSourceExportForm_ScriptSnapshot_Text
		{
			get { return "Create Scripts Folder or Snapshot"; }
		}

		public static string ConfirmDeleteFolderContent
		{
			get { return "The folder is not empty. Do you want to delete its content?"; }
		}
	}
}
