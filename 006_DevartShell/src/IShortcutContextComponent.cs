namespace Devart.Shell
{
	/// <summary>
	/// A component that declares a shortcut context through its ShortcutContextAttribute.
	/// </summary>
	public interface IShortcutContextComponent
	{
	}
}
