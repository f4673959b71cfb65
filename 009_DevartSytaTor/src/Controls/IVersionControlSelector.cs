namespace Devart.SytaTor.Controls
{
	/// <summary>
	/// The box of a version-controlled destination that chooses the repository chosen from the known ones (ProviderRepositoryInfo, RepositoryInfo; ProviderCanCompareToWorkingFolder).
	/// </summary>
	public interface IVersionControlSelector : IBindablePropertyProvider
	{
	}
}
