/*
 * Kinds of command bar; ToolStrip has the same value as Toolbar, so the two compare equal.
 */
namespace Devart.Shell
{
	public enum CommandBarType
	{
		Menu,
		Toolbar,
		Popup,
		ToolStrip = Toolbar
	}
}
