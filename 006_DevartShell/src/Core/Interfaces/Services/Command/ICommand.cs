namespace Devart.Shell.Core.Interfaces.Services.Command
{
	/// <summary>
	/// A registered command as its handlers see it: its name and group, and the state an update sets.
	/// </summary>
	public interface ICommand
	{
		string Name { get; }

		string Group { get; }

		bool Enabled { get; set; }

		bool Checked { get; set; }

		/// <summary>
		/// The caption, tooltip and image the command was registered with.
		/// </summary>
		string Text { get; set; }

		string ToolTip { get; set; }

		int ImageId { get; set; }

		bool Visible { get; set; }
	}
}
