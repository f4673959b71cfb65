using System;

namespace Devart.Shell
{
	/// <summary>
	/// The shell's projects (the studio shell has them; the command line none).
	/// </summary>
	public interface IProjectService
	{
		IProjectCollection Projects { get; }

		/// <summary>
		/// Reads the project file of the project type (Guid.Empty: the type its file names) without opening it in the shell
		/// unless open says so.
		/// </summary>
		IProject CreateProject(Guid projectType, string path, bool open);
	}
}
