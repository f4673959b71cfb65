using System;

namespace Devart.SytaTor.VersionControl
{
	/// <summary>
	/// The dialog that lists a repository's revisions for the user to choose one.
	/// </summary>
	public interface IRevisionHistoryForm : IDisposable
	{
		void Initialize(IRepositoryInfo repositoryInfo);

		IRevision SelectedRevision { get; }
	}
}
