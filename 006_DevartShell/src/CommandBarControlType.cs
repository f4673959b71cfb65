/*
 * Names the kinds of control a command bar item is shown as.
 */
namespace Devart.Shell
{
	public enum CommandBarControlType
	{
		Command,
		Button,
		Text,
		Menu,
		Popup,
		SubItemMenu,
		CommandFileOpen,
		CommandUndoRedo
	}
}
