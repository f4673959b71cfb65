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
	}
}
