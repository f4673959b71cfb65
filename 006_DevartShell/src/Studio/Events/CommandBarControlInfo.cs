namespace Devart.Shell.Studio.Events
{
	/// <summary>
	/// A control on a command bar and the command it runs.
	/// </summary>
	public class CommandBarControlInfo
	{
		public CommandBarControlType Type { get; set; }

		public string Caption { get; set; }

		public CommandInfo Command { get; set; }
	}
}
