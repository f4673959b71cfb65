namespace Devart.Shell
{
	/// <summary>
	/// Which of the standard menus a shell's window offers; each is offered unless a shell turns it off.
	/// </summary>
	public class ShellUIParameters
	{
		public bool MenuEdit { get; set; } = true;

		public bool MenuView { get; set; } = true;

		public bool MenuViewOtherWindows { get; set; } = true;

		public bool MenuTools { get; set; } = true;

		public bool MenuRecentFiles { get; set; } = true;
	}
}
