namespace Devart.Shell
{
	/// <summary>
	/// A project service that holds the projects open in the shell: it opens a project file, tells whether a project is
	/// open, and adds and removes open projects.
	/// </summary>
	public interface IProjectWorkspace : IProjectService
	{
		bool OpenProject(string projectFilePath);

		bool IsProjectOpened(IProject project);

		bool AddProject(IProject project);

		/// <summary>
		/// Removes the project (null: every project); false when it is not removed.
		/// </summary>
		bool RemoveProject(IProject project);
	}
}
