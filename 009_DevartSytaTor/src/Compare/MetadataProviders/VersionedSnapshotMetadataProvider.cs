using System.Collections.Generic;
using System.IO;
using Devart.SytaTor.VersionControl;

namespace Devart.SytaTor.Compare.MetadataProviders
{
	/// <summary>
	/// A snapshot file kept in a repository as a comparison side: Open brings the repository's local folder to the
	/// revision and reads the snapshot there.
	/// </summary>
	public class VersionedSnapshotMetadataProvider : IVersionedSnapshotMetadataProvider
	{
		private SnapshotMetadataProvider snapshot;
		private string localFolderPath;

		public StorageTypes Type
		{
			get { return StorageTypes.VersionedSnapshot; }
		}

		public IRepositoryInfo RepositoryInfo { get; set; }

		public string RevisionId { get; set; }

		public string FileInVersionControlPath { get; set; }

		/// <summary>
		/// The folder the repository's files are fetched to: the repository's local folder unless another is set.
		/// </summary>
		public string LocalFolderPath
		{
			get { return localFolderPath ?? RepositoryInfo?.LocalFolder; }
			set { localFolderPath = value; }
		}

		public string LocalSnapshotPath
		{
			get { return LocalFolderPath == null || FileInVersionControlPath == null ? null : Path.Combine(LocalFolderPath, FileInVersionControlPath.TrimStart('/', '\\')); }
		}

		public string SchemaName
		{
			get { return snapshot?.SchemaName; }
		}

		public IServerInformation ServerInformation
		{
			get { return null; }
		}

		/// <summary>
		/// A repository and a file in it are chosen.
		/// </summary>
		public static bool CheckValid(IRepositoryInfo repositoryInfo, string filePath)
		{
			return repositoryInfo != null && !string.IsNullOrEmpty(filePath);
		}

		public void Open()
		{
			VersionControlFetcher.Fetch(RepositoryInfo, RevisionId);
			snapshot = new SnapshotMetadataProvider(null, LocalSnapshotPath);
			snapshot.Open();
		}

		public bool IsOpen
		{
			get { return snapshot != null && snapshot.IsOpen; }
		}

		public void Close()
		{
			snapshot = null;
		}

		public IList<SchemaObjectDefinition> GetObjects()
		{
			if (snapshot == null)
				Open();
			return snapshot.GetObjects();
		}
	}
}
