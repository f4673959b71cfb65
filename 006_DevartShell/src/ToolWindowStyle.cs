namespace Devart.Shell
{
	/// <summary>
	/// How the shell lays out a tool window: docked with its tabs at the side, or as a document.
	/// </summary>
	public enum ToolWindowStyle
	{
		Default,
		SideComboTabs,
		Document
	}
}
