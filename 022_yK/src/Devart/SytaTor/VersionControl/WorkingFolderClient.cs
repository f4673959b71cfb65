using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Devart.SytaTor.VersionControl
{
	/// <summary>
	/// A working folder: a plain folder that is at once the repository and its working copy. It
	/// needs no server; a check-in leaves the written scripts in place and removes the deleted ones,
	/// and it keeps no history, so nothing can be reverted.
	/// </summary>
	internal class WorkingFolderClient : VersionControlClientBase
	{
		public WorkingFolderClient(IRepositoryInfo repositoryInfo)
			: base(repositoryInfo)
		{
		}

		private string Folder
		{
			get { return string.IsNullOrEmpty(RepositoryInfo.LocalFolder) ? RepositoryInfo.RepositoryPath : RepositoryInfo.LocalFolder; }
		}

		/// <summary>
		/// The folder must exist, or at least the folder it is to be made in.
		/// </summary>
		public override Task ConnectAsync(CancellationToken cancellationToken)
		{
			cancellationToken.ThrowIfCancellationRequested();
			string folder = Folder;
			if (string.IsNullOrEmpty(folder))
				throw new VersionControlException("No working folder is given.");
			string parent = Path.GetDirectoryName(Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar));
			if (!Directory.Exists(folder) && (parent == null || !Directory.Exists(parent)))
				throw new VersionControlException("The working folder '" + folder + "' can't be found.");
			IsConnected = true;
			return Task.CompletedTask;
		}

		public override Task InitializeLocalRepositoryAsync(CancellationToken cancellationToken)
		{
			cancellationToken.ThrowIfCancellationRequested();
			Directory.CreateDirectory(Folder);
			return Task.CompletedTask;
		}

		public override Task GetLatestAsync(CancellationToken cancellationToken)
		{
			cancellationToken.ThrowIfCancellationRequested();
			if (!Directory.Exists(Folder))
				throw new VersionControlException("The working folder '" + Folder + "' can't be found.");
			return Task.CompletedTask;
		}

		public override Task CheckOutAsync(CancellationToken cancellationToken, IEnumerable<string> paths)
		{
			foreach (string path in paths)
			{
				cancellationToken.ThrowIfCancellationRequested();
				string local = GetLocalPath(path);
				if (File.Exists(local))
					File.SetAttributes(local, File.GetAttributes(local) & ~FileAttributes.ReadOnly);
			}
			return Task.CompletedTask;
		}

		/// <summary>
		/// Deleted items are removed from the folder (a folder only when it is empty); added and
		/// updated files must be in it. Returns the time of the check-in as its revision.
		/// </summary>
		public override Task<string> CheckInAsync(CancellationToken cancellationToken, IList<IRevisionItem> revisionItems, string comment)
		{
			foreach (IRevisionItem item in revisionItems)
			{
				cancellationToken.ThrowIfCancellationRequested();
				string local = GetLocalPath(item.Path);
				if (item.ChangeType == ChangeType.Delete)
				{
					if (item.ItemType == RevisionItemType.Folder)
					{
						if (Directory.Exists(local) && !Directory.EnumerateFileSystemEntries(local).Any())
							Directory.Delete(local);
					}
					else if (File.Exists(local))
						File.Delete(local);
				}
				else if (item.ItemType != RevisionItemType.Folder && !File.Exists(local))
					throw new VersionControlException("The file '" + local + "' is not in the working folder.");
			}
			return Task.FromResult(DateTime.UtcNow.ToString("yyyyMMddHHmmssfff"));
		}

		public override Task RevertAsync(CancellationToken cancellationToken)
		{
			throw new NotSupportedException("A working folder keeps no earlier revision to revert to.");
		}

		public override Task<IList<IRevision>> GetHistoryAsync(CancellationToken cancellationToken, string path)
		{
			throw new NotSupportedException("A working folder keeps no history.");
		}

		private string GetLocalPath(string path)
		{
			return VersionControlFactory.CreatePath(RepositoryInfo, Folder).TranslatePath(path, RepositoryPathType.Local);
		}
	}
}
