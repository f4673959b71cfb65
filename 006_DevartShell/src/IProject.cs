namespace Devart.Shell
{
	/// <summary>
	/// A project the shell has open: a file that groups the user's files.
	/// </summary>
	public interface IProject
	{
		string ProjectPath { get; }

		/// <summary>
		/// True for a project not saved to its file yet.
		/// </summary>
		bool IsNew { get; }
	}
}
