namespace Devart.Shell
{
	/// <summary>
	/// Where a command-line run writes its messages, progress and errors.
	/// </summary>
	public interface IOutput
	{
		void Write(string text);

		void WriteMessage(string message);

		void WriteProgress(string message, string name);

		void WriteError(string message);
	}
}
