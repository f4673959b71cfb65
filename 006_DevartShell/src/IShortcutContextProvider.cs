namespace Devart.Shell
{
	/// <summary>
	/// A window part whose shortcuts belong to the named shortcut context.
	/// </summary>
	public interface IShortcutContextProvider
	{
		string ShortcutContext { get; }
	}
}
