namespace Devart.Shell
{
	/// <summary>
	/// The shell's status bar: a text, and the caret's line, column and character of the active editor or grid.
	/// </summary>
	public interface IStatusBarService
	{
		string Text { get; }

		void SetText(string text);

		void SetLineColumnChar(int line, int column, int character);

		void Clear();
	}
}
