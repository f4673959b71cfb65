namespace Devart.Shell
{
	/// <summary>
	/// The output window's panes, by name.
	/// </summary>
	public interface IOutputService
	{
		void OutputString(string paneName, string text, bool activate);

		/// <summary>
		/// Writes a line that stands for an error; choosing it goes to the error.
		/// </summary>
		void OutputErrorString(string paneName, string text, IError error);

		/// <summary>
		/// Starts a group of lines under a heading line; EndGroup ends it with a closing line.
		/// </summary>
		void BeginGroup(string paneName, string text, bool activate);

		void EndGroup(string paneName, string text, bool activate);

		/// <summary>
		/// Whether the pane follows its last line as lines are written.
		/// </summary>
		void SetScroll(string paneName, bool scroll);
	}
}
