/*
 * Part of the shared SR text class. It holds the display names of the source kinds a comparison
 * can use, from a live database to a scripts folder, plus two prompts.
 */
namespace Devart.SytaTor
{
	public static partial class SR
	{
		public static string DataSourceType_Database
		{
			get { return "Database"; }
		}

		public static string DataSourceType_Snapshot
		{
			get { return "Snapshot"; }
		}

		public static string DataSourceType_Project
		{
			get { return "Project"; }
		}

		public static string DataSourceType_Backup
		{
			get { return "Backup"; }
		}

		public static string DataSourceType_ScriptsFolder
		{
			get { return "Scripts Folder"; }
		}

		public static string DataSourceType_SourceControl
		{
			get { return "Source Control"; }
		}

		public static string DataSourceType_VersionedSnapshot
		{
			get { return "Versioned Snapshot"; }
		}

		public static string ClickEllipsisToSelectFolder
		{
			get { return "Click the ellipsis button to select a folder"; }
		}

		public static string InvalidSnapshotFile
		{
			// A format string: {0} takes the file and {1} takes the reason it was rejected.
			get { return "The file {0} is not a valid snapshot: {1}"; }
		}
	}
}
