/*
 * Maps a repository's kind to a client and builds path helpers for it.
 */
using System;

namespace Devart.SytaTor.VersionControl
{
	public static class VersionControlFactory
	{
		public static IVersionControlClient CreateClient(IRepositoryInfo repositoryInfo)
		{
			// Only WorkingFolder gets a working client. The listed server kinds get
			// UnavailableVersionControlClient, and any other value throws NotSupportedException.
			switch (repositoryInfo.VersionControl)
			{
				case VersionControlType.WorkingFolder:
					return new WorkingFolderClient(repositoryInfo);
				case VersionControlType.TFS:
				case VersionControlType.TFSVC:
				case VersionControlType.TFSOnline:
				case VersionControlType.Vault:
				case VersionControlType.DBVC:
					return new UnavailableVersionControlClient(repositoryInfo);
				default:
					throw new NotSupportedException("No version control is chosen.");
			}
		}

		/// <summary>
		/// The repository's paths matched to the working copy in localFolder (the repository's own
		/// local folder when null).
		/// </summary>
		public static IVersionControlPath CreatePath(IRepositoryInfo repositoryInfo, string localFolder)
		{
			string local = localFolder ?? repositoryInfo.LocalFolder;
			// A working folder has no server side, so its server root is empty. A null localFolder
			// falls back to repositoryInfo.LocalFolder.
			string server = repositoryInfo.VersionControl == VersionControlType.WorkingFolder ? string.Empty : repositoryInfo.RepositoryPath;
			return new VersionControlPath(server, local);
		}
	}
}
