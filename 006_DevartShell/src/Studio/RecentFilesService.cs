namespace Devart.Shell.Studio
{
	/// <summary>
	/// Stands in for the studio host's recently used files service; the program calls none of its members.
	/// </summary>
	public class RecentFilesService : IRecentFilesService
	{
	}
}
