namespace Devart.Shell.Studio.Events
{
	/// <summary>
	/// A menu, toolbar or popup of the shell.
	/// </summary>
	public class CommandBarInfo
	{
		public CommandBarType Type { get; set; }

		public string Name { get; set; }

		public string DisplayName { get; set; }
	}
}
