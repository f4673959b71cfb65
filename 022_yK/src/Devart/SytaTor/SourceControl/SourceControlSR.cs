namespace Devart.SytaTor.SourceControl
{
	/// <summary>
	/// Texts of database source control.
	/// </summary>
	internal static class SourceControlSR
	{
		public static string ChangesHistoryCmdText
		{
			get { return "View Changes History"; }
		}

		public static string ChangesHistoryCmdToolTip
		{
			get { return "Show the history of the linked database's changes"; }
		}

		public static string CommitCmdText
		{
			get { return "Commit"; }
		}

		public static string CommitCmdToolTip
		{
			get { return "Commit the database's changes to source control"; }
		}

		public static string DbDatabase_LinkDatabaseCmdText
		{
			get { return "Link Database to Source Control..."; }
		}

		public static string DbDatabase_LinkUnlinkStaticDataCmdText
		{
			get { return "Link/Unlink Static Data..."; }
		}

		public static string DbDatabase_SourceControlMenuCmdText
		{
			get { return "Source Control"; }
		}

		public static string DbDatabase_UnlinkDatabaseCmdText
		{
			get { return "Unlink Database from Source Control"; }
		}

		public static string EditLinkCmdText
		{
			get { return "Edit Link..."; }
		}

		public static string GetLatestCmdText
		{
			get { return "Get Latest"; }
		}

		public static string GetLatestCmdToolTip
		{
			get { return "Apply the latest changes from source control to the database"; }
		}

		public static string NewSourceControlDocumentCmdText
		{
			get { return "Show Source Control Manager"; }
		}

		public static string NewSourceControlDocumentCmdToolTip
		{
			get { return "Open the source control document of the linked database"; }
		}

		public static string NothingToCommit
		{
			get { return "There are no changes to commit."; }
		}

		public static string OperationIsRunning
		{
			get { return "Another source control operation is running."; }
		}

		public static string DeleteLinksWithConnectionQuestion
		{
			get { return "Databases of the connections being removed are linked to source control. Delete their links as well?"; }
		}

		public static string LeaveButtonText
		{
			get { return "Leave"; }
		}
	}
}
