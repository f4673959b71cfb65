namespace Devart.SytaTor.Controls
{
	/// <summary>
	/// The box of a version-controlled destination that chooses a revision of the repository it is given (RepositoryInfo; the revision as SnapshotName).
	/// </summary>
	public interface IRevisionSelector : IBindablePropertyProvider
	{
	}
}
