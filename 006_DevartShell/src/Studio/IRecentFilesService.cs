namespace Devart.Shell.Studio
{
	/// <summary>
	/// The studio's recently used files.
	/// </summary>
	public interface IRecentFilesService
	{
	}
}
