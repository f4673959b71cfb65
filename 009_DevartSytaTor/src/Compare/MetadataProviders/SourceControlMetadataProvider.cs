using System.Collections.Generic;
using Devart.SytaTor.SourceControl;
using Devart.SytaTor.VersionControl;

namespace Devart.SytaTor.Compare.MetadataProviders
{
	/// <summary>
	/// The scripts of a repository as a comparison side: Load brings the repository's local folder to the revision, whose
	/// scripts are read in the scripts folder layout.
	/// </summary>
	public class SourceControlMetadataProvider : ISourceControlMetadataProvider
	{
		private IList<SchemaObjectDefinition> objects;

		public StorageTypes Type
		{
			get { return StorageTypes.SourceControl; }
		}

		public IRepositoryInfo RepositoryInfo { get; set; }

		public string RevisionId { get; set; }

		public virtual string ServerVersion { get; set; }

		public virtual string Collation { get; set; }

		public string SchemaName { get; set; }

		public virtual IServerInformation ServerInformation { get; set; }

		/// <summary>
		/// The folder the revision was fetched to; null before Load.
		/// </summary>
		public virtual string FolderPath { get; set; }

		public void Load()
		{
			FolderPath = VersionControlFetcher.Fetch(RepositoryInfo, RevisionId);
			objects = new WorkingFolderMetadataProvider(FolderPath, SchemaName, ServerInformation).GetObjects();
		}

		public void Open()
		{
			if (objects == null)
				Load();
		}

		public bool IsOpen
		{
			get { return objects != null; }
		}

		public void Close()
		{
			objects = null;
		}

		public IList<SchemaObjectDefinition> GetObjects()
		{
			Open();
			return objects;
		}
	}
}
