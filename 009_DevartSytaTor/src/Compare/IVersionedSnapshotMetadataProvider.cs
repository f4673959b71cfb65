using Devart.SytaTor.VersionControl;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// A snapshot file kept in a repository, at a revision (the head when RevisionId is null), as a comparison side.
	/// </summary>
	public interface IVersionedSnapshotMetadataProvider : IMetadataProvider
	{
		IRepositoryInfo RepositoryInfo { get; set; }

		string RevisionId { get; set; }

		string FileInVersionControlPath { get; set; }
	}
}
