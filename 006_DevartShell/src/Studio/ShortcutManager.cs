namespace Devart.Shell.Studio
{
	/// <summary>
	/// Stands in for the studio host's keyboard shortcuts service. The program calls none of its members: its presence
	/// tells the components that shortcuts are shown (SytaTorUtils.GetShortcut has none to show).
	/// </summary>
	public class ShortcutManager : IShortcutManager
	{
	}
}
