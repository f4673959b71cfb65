namespace Devart.SytaTor.VersionControl
{
	public static class VersionControlUtils
	{
		public static IRevisionItem CreateRevisionItem(RevisionItemType itemType, ChangeType changeType, string oldPath, string path, string revision)
		{
			return new RevisionItem(itemType, changeType, oldPath, path, revision);
		}

		public static string GetVersionControlTypeDisplayName(VersionControlType type)
		{
			switch (type)
			{
				case VersionControlType.WorkingFolder:
					return "Working Folder";
				case VersionControlType.TFS:
					return "Team Foundation Server";
				case VersionControlType.TFSVC:
					return "TFVC";
				case VersionControlType.TFSOnline:
					return "Azure DevOps Services";
				case VersionControlType.Vault:
					return "SourceGear Vault";
				case VersionControlType.DBVC:
					return "DBVC";
				default:
					return "None";
			}
		}

		public static bool IsCommentSupported(VersionControlType type)
		{
			return type != VersionControlType.WorkingFolder && type != VersionControlType.NotVersionControl;
		}

		public static bool IsHistorySupported(VersionControlType type)
		{
			return IsCommentSupported(type);
		}
	}
}
