namespace Devart.Shell
{
	/// <summary>
	/// The side of the main window a tool window or panel is docked to.
	/// </summary>
	public enum DockingSide
	{
		Left,
		Top,
		Right,
		Bottom
	}
}
