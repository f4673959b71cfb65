namespace Devart.Shell
{
	/// <summary>
	/// The shell's keyboard shortcuts service.
	/// </summary>
	public interface IShortcutManager
	{
	}
}
