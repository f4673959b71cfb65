using Devart.SytaTor.VersionControl;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// A comparison side read from version control: the repository and the revision to read (null: the latest).
	/// </summary>
	public class SourceControlMetadataProviderInfo
	{
		public IRepositoryInfo RepositoryInfo { get; set; }

		public string RevisionId { get; set; }
	}
}
