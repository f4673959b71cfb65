using System.IO;
using System.Threading;
using System.Threading.Tasks;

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

		/// <summary>
		/// The type's display name, or "None" without a repository.
		/// </summary>
		public static string GetVersionControlTypeNameFromRepositoryInfo(IRepositoryInfo repositoryInfo)
		{
			return GetVersionControlTypeDisplayName(repositoryInfo?.VersionControl ?? VersionControlType.NotVersionControl);
		}

		/// <summary>
		/// A new folder for a working copy, under the Repositories folder of the shell's settings (the default of the
		/// SourceFolderRoot option).
		/// </summary>
		public static string GetNewRepositoryLocalFolder()
		{
			return Path.Combine(Devart.Shell.ServiceManager.Shell.GetDirectory(Devart.Shell.ShellDirectoryType.Settings), "Repositories", Path.GetFileNameWithoutExtension(Path.GetRandomFileName()));
		}

		/// <summary>
		/// No client of the program makes repository folders: the working folder makes its own when its working copy
		/// is made, the server-based systems can't be reached.
		/// </summary>
		public static bool IsCreateFolderSupportedByClient(VersionControlType type)
		{
			return false;
		}

		/// <summary>
		/// Whether the repository folder exists: the working folder's is a folder of the file system.
		/// </summary>
		public static Task<bool> CheckRepositoryFolderExists(IVersionControlClient client, string folder, CancellationToken cancellationToken)
		{
			if (client.RepositoryInfo.VersionControl != VersionControlType.WorkingFolder)
				throw new VersionControlException(GetVersionControlTypeDisplayName(client.RepositoryInfo.VersionControl) + " is not available.");
			return Task.FromResult(Directory.Exists(Path.Combine(client.RepositoryInfo.RepositoryPath ?? string.Empty, folder ?? string.Empty)));
		}
	}
}
