namespace Devart.Shell
{
	/// <summary>
	/// A command a module registered: its name, group, texts, image and behaviour.
	/// </summary>
	public class CommandInfo
	{
		public string Name { get; set; }

		public string Group { get; set; }

		public string Category { get; set; }

		public string Text { get; set; }

		public string ToolTip { get; set; }

		public int ImageId { get; set; }

		public CommandBehaviour Behaviour { get; set; }
	}
}
