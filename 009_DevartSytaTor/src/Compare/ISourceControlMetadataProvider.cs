using Devart.SytaTor.VersionControl;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// The scripts of a repository at a revision as a comparison side (the head when RevisionId is null), read as the
	/// server version and collation given would read them.
	/// </summary>
	public interface ISourceControlMetadataProvider : IMetadataProvider
	{
		IRepositoryInfo RepositoryInfo { get; set; }

		string RevisionId { get; set; }

		string ServerVersion { get; set; }

		string Collation { get; set; }
	}
}
