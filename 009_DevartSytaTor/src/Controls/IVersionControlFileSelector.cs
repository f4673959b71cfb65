namespace Devart.SytaTor.Controls
{
	/// <summary>
	/// The box of a version-controlled destination that chooses a file of the repository it is given (RepositoryInfo;
	/// the file as FileInVersionControl), among the files Filter matches.
	/// </summary>
	public interface IVersionControlFileSelector : IBindablePropertyProvider
	{
		string[] Filter { get; set; }
	}
}
